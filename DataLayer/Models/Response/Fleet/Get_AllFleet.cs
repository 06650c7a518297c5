/*
 * Imports Get_Users; Get_AllFleet reuses its fields and adds nothing.
 */
using DataLayer.Models.Response.Users;

namespace DataLayer.Models.Response.Fleet
{
    public class Get_AllFleet : Get_Users
    {
    }
}
