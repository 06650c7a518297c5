namespace DataLayer.Models.Request.Carai_vehicleReq
{
    /// <summary>Null fields are left as they are.</summary>
    public class Vehicle_CreateCarai
    {
        public int Id { get; set; }
        public string Vehicle_No { get; set; }
        public string Vehicle_Type { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
    }
}
