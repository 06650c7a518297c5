namespace DataLayer.Models.Request.Price
{
    /// <summary>Names a plan: Id for own-driver subscription plans, plan_id for pricing plans.</summary>
    public class Price_GetId
    {
        public int Id { get; set; }
        public int plan_id { get; set; }
    }
}
