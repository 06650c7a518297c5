/*
 * Generic reply wrapper whose Result is typed by T rather than object.
 */
namespace DataLayer.Models.Response
{
    public class Api_Response<T>
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public T Result { get; set; }
    }
}
