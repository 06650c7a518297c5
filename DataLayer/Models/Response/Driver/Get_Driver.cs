/*
 * Imports Get_Users; Get_Driver reuses its fields and adds nothing.
 */
using DataLayer.Models.Response.Users;

namespace DataLayer.Models.Response.Driver
{
    public class Get_Driver : Get_Users
    {
    }
}
