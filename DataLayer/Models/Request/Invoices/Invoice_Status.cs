/*
 * Request setting an invoice's status code and recording who changed it.
 */
namespace DataLayer.Models.Request.Invoices
{
    public class Invoice_Status
    {
        public int id { get; set; }
        public int status { get; set; }
        public string modified_by { get; set; }
    }
}
