namespace DataLayer.Master
{
    /// <summary>The customer a test charge is made for.</summary>
    public class CreateCustomerResource
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string Currency { get; set; } = "usd";
        public string Description { get; set; }
    }
}
