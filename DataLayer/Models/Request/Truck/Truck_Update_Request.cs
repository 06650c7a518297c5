namespace DataLayer.Models.Request.Truck
{
    /// <summary>Null fields are left as they are.</summary>
    public class Truck_Update_Request
    {
        public int Id { get; set; }
        public string Vehicle_No { get; set; }
        public string Vehicle_Type { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
    }
}
