/*
 * Untyped reply wrapper: a success flag, a message and any payload as object.
 */
namespace DataLayer.Models.Response
{
    public class API_Response_Data
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
