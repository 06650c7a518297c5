/*
 * Imports Get_Users; Get_ServiceManager reuses its fields and adds nothing.
 */
using DataLayer.Models.Response.Users;

namespace DataLayer.Models.Response.Service_Manager
{
    public class Get_ServiceManager : Get_Users
    {
    }
}
