namespace DataLayer.Models.Master.User_Master
{
    /// <summary>A service manager as it is created; stored in the Service_OpManager table.</summary>
    public class ServiceManager_Creation : Service_OpManager
    {

    }
}
