using DataLayer.Context;
using DataLayer.Models.Master.Trip_Driver;
using DataLayer.Models.Master.User_Master;
using DataLayer.Models.Master.Vehicle_Master;
using DataLayer.Models.Request.Carai_UserReq;
using DataLayer.Models.Request.Carai_vehicleReq;
using DataLayer.Models.Request.Trip;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.DBOperation
{
    /// <summary>
    /// Writes of the own-driver product on an AppDbContext: trip start/end, users, service
    /// managers and user vehicles. Each finds the row, changes it and saves; an unknown Id gives
    /// null (or false).
    /// </summary>
    public static class TripDriverOperations
    {
        public static async Task<Trip_Master> UpdateTripStatus(this AppDbContext context, Trip_StartEnd request)
        {
            var trip = await context.Trip_Master.FirstOrDefaultAsync(t => t.Id == request.Tripid);
            if (trip == null) return null;
            trip.TripStatus = "Started";
            trip.Startdate = request.Startdate ?? DateTime.Now;
            trip.Startloccoordinates = request.Startloccoordinates ?? trip.Startloccoordinates;
            trip.Startlocation = request.Startlocation ?? trip.Startlocation;
            await context.SaveChangesAsync();
            return trip;
        }

        public static async Task<Trip_Master> UpdateTripEndDetails(this AppDbContext context, Trip_Enddate request)
        {
            var trip = await context.Trip_Master.FirstOrDefaultAsync(t => t.Id == request.Tripid);
            if (trip == null) return null;
            trip.TripStatus = "Ended";
            trip.Enddate = request.Enddate ?? DateTime.Now;
            trip.Endlocation = request.Enddateendloc ?? trip.Endlocation;
            trip.Endloccoordinates = request.Endloccoordinates ?? trip.Endloccoordinates;
            await context.SaveChangesAsync();
            return trip;
        }

        public static async Task<Service_OpManager> UpdateserviceAsync(this AppDbContext context, ServiceManager_Update request)
        {
            var manager = await context.Service_OpManagers.FirstOrDefaultAsync(m => m.Id == request.Id);
            if (manager == null) return null;
            manager.Name = request.Name ?? manager.Name;
            manager.Email = request.Email ?? manager.Email;
            manager.PhoneNumber = request.PhoneNumber ?? manager.PhoneNumber;
            await context.SaveChangesAsync();
            return manager;
        }

        public static async Task<CaraiUser_Creation> UpdateCaraiUser(this AppDbContext context, Update_CaraiUser request)
        {
            var user = await context.CarAi_Users.FirstOrDefaultAsync(u => u.Id == request.Id);
            if (user == null) return null;
            user.name = request.name ?? user.name;
            user.Email = request.Email ?? user.Email;
            user.PhoneNumber = request.PhoneNumber ?? user.PhoneNumber;
            await context.SaveChangesAsync();
            return user;
        }

        public static async Task<Vehicle_CreationCarai> UpDateVehicle(this AppDbContext context, Vehicle_CreateCarai request)
        {
            var vehicle = await context.Vehicle_CreationCarai.FirstOrDefaultAsync(v => v.Id == request.Id);
            if (vehicle == null) return null;
            vehicle.Vehicle_No = request.Vehicle_No ?? vehicle.Vehicle_No;
            vehicle.Vehicle_Type = request.Vehicle_Type ?? vehicle.Vehicle_Type;
            vehicle.Make = request.Make ?? vehicle.Make;
            vehicle.Model = request.Model ?? vehicle.Model;
            await context.SaveChangesAsync();
            return vehicle;
        }

        /// <summary>Removes the user with the service-manager rows that belong to it.</summary>
        public static async Task<bool> DeleteUserAsync(this AppDbContext context, int id)
        {
            var user = await context.CarAi_Users.FirstOrDefaultAsync(u => u.Id == id);
            if (user == null) return false;
            var managers = await context.Service_OpManagers.Where(m => m.USER_ID_FK == id).ToListAsync();
            context.Service_OpManagers.RemoveRange(managers);
            context.CarAi_Users.Remove(user);
            await context.SaveChangesAsync();
            return true;
        }
    }
}
