namespace DataLayer.Models.Master.Trip_Driver
{
    /// <summary>A trip as a driver creates it; stored in the Trip_Master table.</summary>
    public class Trip_CreatedOwn : Trip_Master
    {

    }
}
