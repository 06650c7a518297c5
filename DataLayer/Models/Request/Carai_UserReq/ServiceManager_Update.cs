namespace DataLayer.Models.Request.Carai_UserReq
{
    /// <summary>Null fields are left as they are.</summary>
    public class ServiceManager_Update
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
    }
}
