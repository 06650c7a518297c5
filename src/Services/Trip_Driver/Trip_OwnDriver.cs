/*
 * Trip, driver, service manager, user and vehicle operations, all against the parameterless
 * AppDbContext with no tenant argument. Each method creates and disposes its own context, so calls
 * share no state. Writes add an entity and call SaveChangesAsync, or go through context update
 * helpers. Reads use LINQ lookups or stored procedures through FromSqlRaw and keep only the first
 * row. GetTripallmobile pairs a trip list with a count read from a separate procedure, and
 * CalculateCountsFromJson turns a JSON summary into counts per trip status.
 */
using BusinessRepository.IServices.ITrip_Driver;
using DataLayer.Context;
using DataLayer.DBOperation;
using DataLayer.Models.Master.Trip_Driver;
using DataLayer.Models.Master.User_Master;
using DataLayer.Models.Master.Vehicle_Master;
using DataLayer.Models.Request.Carai_UserReq;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Trip;
using DataLayer.Models.Request.Carai_vehicleReq;
using DataLayer.Models.Response.OwnDriver_res;
using DataLayer.Models.Response.Trip;
using DataLayer.Static;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Trip_Driver
{
    public class Trip_OwnDriver : ITrip_OwnDriver
    {
        /// <summary>
        /// The Trip_CreatedOwn is added through its own entity set and then returned as a
        /// Trip_Master. The return compiles, so Trip_CreatedOwn converts to Trip_Master.
        /// </summary>
        public async Task<Trip_Master> CreateTripDriver(Trip_CreatedOwn trip_CreatedOwn)
        {
            using var context = new AppDbContext();
            context.Set<Trip_CreatedOwn>().Add(trip_CreatedOwn);
            await context.SaveChangesAsync();
            return trip_CreatedOwn;
        }
        public async Task<(IEnumerable<Getall_Mobile>, int counts)> GetTripallmobile(int userid)
        {
            try
            {
                using var context = new AppDbContext();

                // The userid is bound as a DbParameter through the {0} placeholder, so it is not
                // concatenated into the SQL.
                var query = await context.Set<Getall_Mobile>()
        .FromSqlRaw("EXEC dbo.SP_TripsMobile @USER_ID = {0}", userid)
        .ToListAsync();

                // The count procedure runs on the same context after the list query has finished.
                // The connection is opened by hand because a command created from GetDbConnection
                // is not opened by EF.
                await context.Database.OpenConnectionAsync();
                using var command = context.Database.GetDbConnection().CreateCommand();
                command.CommandText = "EXEC dbo.SP_TripsMobile_Count @UserId";
                var userIdParam = command.CreateParameter();
                userIdParam.ParameterName = "@UserId";
                userIdParam.Value = userid;
                command.Parameters.Add(userIdParam);

                // Access first column of the first row as count
                int counts = 0;
                // ExecuteScalarAsync returns the first column of the first row. No row gives null
                // and a SQL NULL gives DBNull, and both leave counts at 0. Convert.ToInt32 also
                // accepts other numeric types, for example a long or decimal count.
                var countValue = await command.ExecuteScalarAsync();
                if (countValue != null && countValue != DBNull.Value)
                {
                    counts = Convert.ToInt32(countValue);
                }

                return (query, counts); // Return both query and counts
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        public async Task<TripDriverResponseDto> Getdriverdashboard(int id)
        {
            try
            {
                using var context = new AppDbContext();

                // Only the first row of the procedure result is used. When the procedure returns
                // no rows, the method returns null.
                var query = await context.Set<TripDriverResponseDto>().FromSqlRaw("SP_DriverDashbaord @DRIVER_ID = {0}", id).ToListAsync();
                var firstItem = query.FirstOrDefault();  // Assuming you want the first item if the list is not empty

                if (firstItem != null)
                {
                    var tripCounts = CalculateCountsFromJson(firstItem.Summary);

                    return firstItem;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Expects a JSON array of objects with a TripStatus field. A null or empty string, or the
        /// JSON literal null, gives all zeros. Example:
        /// [{"TripStatus":"Pending"},{"TripStatus":"Ended"},{"TripStatus":"Cancelled"}] gives (1,
        /// 0, 1, 3), because totalCount counts every record, including statuses outside the three
        /// named ones. The matches are case-sensitive, so "pending" is not counted. Malformed JSON
        /// makes Newtonsoft throw.
        /// </summary>
        public (int pendingCount, int startedCount, int endedCount, int totalCount) CalculateCountsFromJson(string jsonString)
        {
            var records = string.IsNullOrEmpty(jsonString)
                ? Array.Empty<SummaryRecord>()
                : JsonConvert.DeserializeObject<SummaryRecord[]>(jsonString) ?? Array.Empty<SummaryRecord>();

            int pendingCount = records.Count(r => r.TripStatus == "Pending");
            int startedCount = records.Count(r => r.TripStatus == "Started");
            int endedCount = records.Count(r => r.TripStatus == "Ended");
            int totalCount = records.Length;

            return (pendingCount, startedCount, endedCount, totalCount);
        }
        public async Task<Trip_Master> UpdateVehicleStart(Trip_StartEnd trip_StartEnd)
        {
            using var context = new AppDbContext();
            return await context.UpdateTripStatus(trip_StartEnd);
        }
        public async Task<Trip_Master> GetByTripIdNormal(int tripid)
        {
            using var context = new AppDbContext();
            return await context.Set<Trip_Master>().Where(a => a.Id == tripid).FirstOrDefaultAsync();
        }

        public async Task<Trip_Master> UpdateVehicleEnd(Trip_Enddate trip_Enddate)
        {
            using var context = new AppDbContext();
            return await context.UpdateTripEndDetails(trip_Enddate);
        }
        public async Task<Service_OpManager> CreateServiceManager(ServiceManager_Creation serviceManager_Creation)
        {
            using var context = new AppDbContext();
            // The ServiceManager_Creation is added through the Service_OpManagers set and returned
            // as that same instance, typed as Service_OpManager.
            context.Service_OpManagers.Add(serviceManager_Creation);
            await context.SaveChangesAsync();
            return serviceManager_Creation;
        }
        public async Task<Service_OpManager> UpdateserviceAsync(ServiceManager_Update manager_Update)
        {
            using var context = new AppDbContext();
            return await context.UpdateserviceAsync(manager_Update);
        }
        public async Task<CaraiUser_Creation> UpdateCaraiUser(Update_CaraiUser update_CaraiUser)
        {
            using var context = new AppDbContext();
            return await context.UpdateCaraiUser(update_CaraiUser);
        }
        public async Task<CaraiUser_Creation> GetByUserIdNormal(int userid)
        {
            using var context = new AppDbContext();
            // Returns null when no user has this Id.
            return await context.CarAi_Users.Where(a => a.Id == userid).FirstOrDefaultAsync();
        }
        public async Task<CaraiUser_Creation> GetByEmailOrPhoneExcluding(string email, string phone, int userId)
        {
            using var context = new AppDbContext();
            // Finds a user other than userId whose Email or whose PhoneNumber matches. One match
            // on either field is enough, and only the first such user is returned.
            var user = await context.CarAi_Users
                .Where(a => a.Email == email || a.PhoneNumber == phone)
                .FirstOrDefaultAsync(a => a.Id != userId); // Exclude current user ID

            return user; // Will be null if no match found
        }


        public async Task<Vehicle_CreationCarai> Updatevehicle(Vehicle_CreateCarai vehicle_CreateCarai)
        {
            using var context = new AppDbContext();
            _ = await context.UpDateVehicle(vehicle_CreateCarai);
            return null;
        }
        public async Task<Vehicle_All> GetByVehicleNormal(int vc_id, int user_id)
        {
            using var context = new AppDbContext();

            // The procedure filters by both the vehicle id and the user id. Only the first row is
            // kept, and null is returned when there is none.
            return (await context.Set<Vehicle_All>()
                .FromSqlRaw("EXEC dbo.SP_SERVICE_VIEW_GETVEHICLE @VC_ID = {0}, @USER_ID = {1}",
                            vc_id, user_id)
                .ToListAsync())
                .FirstOrDefault();
        }
        public async Task<CaraiUserServiceDetails> GetByDriverrmal(int userid)
        {
            using var context = new AppDbContext();
            // Takes the first row of the driver details procedure, or null when it returns
            // nothing.
            return (await context.Set<CaraiUserServiceDetails>()
       .FromSqlRaw("EXEC dbo.SP_Get_DriverViewDetails @UserIds = {0}", userid)
       .ToListAsync())
       .FirstOrDefault();
        }
        public async Task<Service_OpManager> GetByserviceid(int userid)
        {
            using var context = new AppDbContext();
            // The lookup is by USER_ID_FK, not by the manager's own Id. It returns the first
            // manager linked to that user, or null.
            return await context.Service_OpManagers.Where(a => a.USER_ID_FK == userid).FirstOrDefaultAsync();
        }
        public async Task<bool> DeleteUserAsync(int id)
        {
            using var context = new AppDbContext();
            // The context helper returns the bool, which is passed back unchanged.
            return await context.DeleteUserAsync(id);
        }
    }

}
