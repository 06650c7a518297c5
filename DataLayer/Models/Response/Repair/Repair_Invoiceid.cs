/*
 * A repair with its invoice id, which is an int? and so may be null.
 */
namespace DataLayer.Models.Response.Repair
{
    public class Repair_Invoiceid
    {
        public int id { get; set; }
        public string repair_refno { get; set; }
        public string vehicle_no { get; set; }
        public int status { get; set; }
        public int? invoice_id { get; set; }
    }
}
