/*
 * Tenant-scoped truck storage and dashboard counts: each method builds its own AppDbContext from
 * the given domainname, does one operation and disposes the context at method end, so calls share
 * no state and need no order. Writes either add an entity and call SaveChangesAsync or go through
 * context helpers such as UpdateTruck, UpdateTruckStatus and DeleteTruckAsync. Reads map stored
 * procedure rows onto keyless sets through FromSqlRaw, or use LINQ lookups by Id. The two count
 * methods skip EF mapping and read columns by position from a raw DbCommand.
 */
using BusinessRepository.IServices.ITruck_Details;
using DataLayer.Context;
using DataLayer.Models.Child.Vehicle;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Request.Truck;
using DataLayer.Models.Response.TruckDetail;
using DataLayer.Models.Response.vehicle;
using DataLayer.Static;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Truck_Detail
{
    public class Truck_Service : ITruck_Service

    {
        /// <summary>
        /// The entity inside the request is added and then returned as the same instance, so any
        /// store-generated key that EF writes back during SaveChangesAsync is visible to the
        /// caller.
        /// </summary>
        public async Task<Vehicle_Creation> CreateTruck(CreateTruck_Details_Request createTruck_Details_, string domainname)
        {
            using var context = new AppDbContext(domainname);
            context.Set<Vehicle_Creation>().Add(createTruck_Details_.vehicle_Creations);
            await context.SaveChangesAsync();
            return createTruck_Details_.vehicle_Creations;
        }
        public async Task<IEnumerable<Get_Vehicle>> GetTruck(string domainname)
        {
            using var context = new AppDbContext(domainname);
            return await context.GetTrucks();
        }
        public async Task<Vehicle_Creation> GetByTruckId(Truck_Request truck_Request, string domainname)
        {
            using var context = new AppDbContext(domainname);
            // FirstOrDefaultAsync gives null when no row has the requested Id, so callers must
            // check for null.
            return await context.Set<Vehicle_Creation>().Where(a => a.Id == truck_Request.Id).FirstOrDefaultAsync();
        }
        public async Task<Vehicle_Creation> UpdateTruck(Truck_Update_Request truck_Update_n, string domainname)
        {
            using var context = new AppDbContext(domainname);
            return await context.UpdateTruck(truck_Update_n);
        }
        public async Task<bool> UpdateTruckStatus(Update_Status update_Status, string domainname)
        {
            using var context = new AppDbContext(domainname);
            return await context.UpdateTruckStatus(update_Status);
        }
        public async Task<bool> DeleteTruckAsync(int id, string domainname)
        {
            using var context = new AppDbContext(domainname);
            return await context.DeleteTruckAsync(id);
        }
        /// <summary>
        /// FromSqlRaw turns the {0}..{2} placeholders into DbParameters, so Search is sent as a
        /// value and is not spliced into the SQL text; a null Search is sent as an empty string.
        /// AsEnumerable followed by ToList reads the rows synchronously.
        /// </summary>
        public async Task<(List<Get_Vehicle> data, int totalCount)> GetTruckAsync(CompanyRequest queryParameters, string domainname)
        {
            using var context = new AppDbContext(domainname);
            var query = context.Set<Get_Vehicle>()
                  .FromSqlRaw("EXEC [dbo].[SP_GetTruck] @Search={0}, @Page={1}, @PageSize={2}",
                              queryParameters.Search ?? "",
                              queryParameters.page,
                              queryParameters.PageSize)
                  .AsEnumerable()
                  .ToList();
            // totalCount is the number of rows in this second list, which comes from the same
            // procedure called with the same Search on one page holding every match.
            var totalCountQuery = context.Set<Get_Vehicle>()
                .FromSqlRaw("EXEC [dbo].[SP_GetTruck] @Search={0}, @Page={1}, @PageSize={2}",
                            queryParameters.Search ?? "",
                            1,
                            int.MaxValue)
                .AsEnumerable()
                .ToList();
            var totalCount = totalCountQuery.Count();
            return (query, totalCount);
        }

        public async Task<Vehicle_Creation> GetByTruckIdNormal(int id, string domainname)
        {
            using var context = new AppDbContext(domainname);
            return await context.Set<Vehicle_Creation>().Where(a => a.Id == id).FirstOrDefaultAsync();
        }
        /// <summary>
        /// Uses the parameterless AppDbContext constructor rather than a tenant domain. The
        /// interpolated string has no holes, so the command text is just the procedure name.
        /// </summary>
        public async Task<IEnumerable<GetVehicle_type>> GetVehicle_type()
        {
            using var context = new AppDbContext();
            return await context.Set<GetVehicle_type>().FromSqlRaw($"GET_VEHICLE_TYPE").ToListAsync();
        }
        public async Task<IEnumerable<Get_VehicleAll>> Getvehicletrip(string domainname)
        {
            using var context = new AppDbContext(domainname);
            try
            {

                // AsNoTracking keeps these rows out of the change tracker, which would be thrown
                // away with the context straight after the call anyway.
                return await context.Set<Get_VehicleAll>()
        .FromSqlRaw("EXEC dbo.SP_GetvehicleAll")
        .AsNoTracking()
        .ToListAsync();
            }
            catch (Exception ex)
            {
                // A bare throw rethrows the exception with its original stack trace, so callers
                // see the failure as if there were no try block.
                throw;
            }
        }
        public async Task<IEnumerable<Get_Vehicletrip>> Getvehicletripedit(string domainname)
        {
            using var context = new AppDbContext(domainname);
            try
            {

                // Runs the same procedure as Getvehicletrip but maps the rows onto
                // Get_Vehicletrip, and it keeps tracking on.
                return await context.Set<Get_Vehicletrip>().FromSqlRaw($"SP_GetvehicleAll").ToListAsync();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        public async Task<(int assignedCount, int unassignedCount)> CountAssignedAndUnassignedStatusAsync(string domainname)
        {
            using var context = new AppDbContext(domainname);

            // Execute the stored procedure to count assigned and unassigned statuses
            await context.Database.OpenConnectionAsync();
            // The connection is opened by hand above because EF does not open it for a command
            // taken from GetDbConnection; disposing the context closes it again.
            using var command = context.Database.GetDbConnection().CreateCommand();
            command.CommandText = "EXEC SP_Trip_CountAssignedAndUnassignedStatus";
            using var reader = await command.ExecuteReaderAsync();

            // The stored procedure returns two columns: AssignedCount and UnassignedCount
            int assignedCount = 0;
            int unassignedCount = 0;
            // If the procedure returns no row, both counts stay 0. GetInt32 throws when a column
            // holds DBNull or is not an int.
            if (await reader.ReadAsync())
            {
                assignedCount = reader.GetInt32(0);  // First column: AssignedCount
                unassignedCount = reader.GetInt32(1);  // Second column: UnassignedCount
            }

            // Return the counts as a tuple
            return (assignedCount, unassignedCount);
        }
        public async Task<(int VehicleCount, int TotalTrips, int PendingTrips, int CompletedTrips, int AssignedTrip, int UnassignedTrip, int CancelledTrip, int TotalTripsForDriver)> dashboardCountAssignedAndUnassignedStatusAsync(string domainname)
        {
            using var context = new AppDbContext(domainname);

            // Execute the stored procedure to get all the counts
            await context.Database.OpenConnectionAsync();
            using var command = context.Database.GetDbConnection().CreateCommand();
            command.CommandText = "EXEC DashboardCountAssignedAndUnassignedStatus";
            using var reader = await command.ExecuteReaderAsync();

            // Return the first row from the results (assuming you're only returning one row)
            if (await reader.ReadAsync())
            {
                // The eight values are read by ordinal, so the procedure's column order must match
                // the tuple order; if two columns swapped places, VehicleCount and TotalTrips
                // would swap silently with no error.
                return (reader.GetInt32(0),
                        reader.GetInt32(1),
                        reader.GetInt32(2),
                        reader.GetInt32(3),
                        reader.GetInt32(4),
                        reader.GetInt32(5),
                        reader.GetInt32(6),
                        reader.GetInt32(7));
            }
            // With no rows, default gives all eight counts as 0.
            return default;
        }
    }
}
