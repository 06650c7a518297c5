/*
 * Declares the vehicle contract for Vehicle_Creation records, scoped by a domainname string:
 * create, read, update, status, delete and paged listing. It also declares lookups for trip forms
 * and dashboard counts. GetVehicle_type is the only call without a domain name.
 */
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

namespace BusinessRepository.IServices.ITruck_Details
{
    public interface ITruck_Service
    {
        Task<Vehicle_Creation> CreateTruck(CreateTruck_Details_Request createTruck_Details_, string domainname);
        Task<IEnumerable<Get_Vehicle>> GetTruck(string domainname);
        /// <summary>
        /// A truck is read either through a Truck_Request or, with GetByTruckIdNormal, by int id,
        /// and both return Vehicle_Creation.
        /// </summary>
        Task<Vehicle_Creation> GetByTruckId(Truck_Request truck_Request, string domainname);
        Task<Vehicle_Creation> UpdateTruck(Truck_Update_Request truck_Update_n, string domainname);
        Task<bool> UpdateTruckStatus(Update_Status update_Status, string domainname);
        Task<bool> DeleteTruckAsync(int id, string domainname);
        Task<(List<Get_Vehicle> data, int totalCount)> GetTruckAsync(CompanyRequest queryParameters, string domainname);
        Task<Vehicle_Creation> GetByTruckIdNormal(int id, string domainname);
        Task<IEnumerable<GetVehicle_type>> GetVehicle_type();
        Task<IEnumerable<Get_VehicleAll>> Getvehicletrip(string domainname);
        Task<IEnumerable<Get_Vehicletrip>> Getvehicletripedit(string domainname);
        /// <summary>
        /// Returns two named counts, assigned and unassigned.
        /// </summary>
        Task<(int assignedCount, int unassignedCount)> CountAssignedAndUnassignedStatusAsync(string domainname);
        /// <summary>
        /// Returns eight named counts in one tuple, so a dashboard gets vehicle and trip totals
        /// from a single call. Callers read them by name, and adding a count changes every
        /// implementer and caller.
        /// </summary>
        Task<(int VehicleCount, int TotalTrips, int PendingTrips, int CompletedTrips, int AssignedTrip, int UnassignedTrip, int CancelledTrip, int TotalTripsForDriver)> dashboardCountAssignedAndUnassignedStatusAsync(string domainname);
    }
}
