/*
 * Carries an inspection reference, three numeric ids and a user name as one query input. It has no
 * table mapping.
 */
namespace DataLayer.Models.Equipment
{
    public class equipment_Query
    {
        public string inspRefId { get; set; }
        public int ckId { get; set; }
        public int itemId { get; set; }
        public int subItemId { get; set; }
        public string UserName { get; set; }
    }
}
