/*
 * Request body naming one company by its Id.
 */
namespace DataLayer.Models.Request.Company
{
    public class Company_Getid
    {
        public int Id { get; set; }
    }
}
