/*
 * Declares the asynchronous trip contract, which covers a trip from creation and vehicle
 * assignment through start, end and its logs. Every async call takes a domainname string. Paged
 * reads return rows with a total count, and the mobile listing is keyed by user id.
 */
using DataLayer.DBContext;
using DataLayer.Mapper.TripMapper;
using DataLayer.Models.Child.Driver;
using DataLayer.Models.Child.Logs;
using DataLayer.Models.Child.Trip;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Trip;
using DataLayer.Models.Response.Trip;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.ITrip_Details
{
    public interface ITrip_Service
    {
        Task<Trip_Creation> CreateTrip(TripCreate_Request tripCreate_Request, string domainname);
        Task<IEnumerable<Get_Tripall>> GetTripall(string domainname);
        Task<(List<Get_Tripall> items, int totalCount)> GetTripAsync(CompanyRequest queryParameters, string domainname);
        /// <summary>
        /// Returns a TripResponseDto for display. GetByTripIdNormal returns the Trip_Creation type
        /// that the update calls also return.
        /// </summary>
        Task<TripResponseDto> GetTripById(int id, string domainname);
        Task<Trip_Creation> UpdateTripAsync(Trip_UpdateRequest trip_Update, string domainname);
        Task<Trip_Creation> GetByTripIdNormal(int tripid, string domainname);
        Task<bool> DeleteTripAsync(int id, string domainname);
        Task<Trip_Creation> UpdateNewVehicleAsync(Assign_NewVehicle assign_NewVehicle, string domainname);
        Task<TripDriverResponseDto> Getdriverdashboard(int id, string domainname);
        Task<Trip_Creation> UpdateVehicleStart(Trip_StartEnd trip_StartEnd, string domainname);
        Task<Trip_Creation> UpdateVehicleEnd(Trip_Enddate trip_Enddate, string domainname);
        Task<List<Trip_Logs>> GetByTriplogID(int tripid, string domainname);
        /// <summary>
        /// Returns an enumerable for one user together with its count.
        /// </summary>
        Task<(IEnumerable<Getall_Mobile> items, int totalCount)> GetTripallmobile(int userid, string domainname);
        (int TotalCount, int PendingCount, int DeliveredCount, int DeliverCount) CalculateCountsFromJson(string jsonString);
        /// <summary>
        /// Returns a Trip_Logs entry for the trip rather than the trip itself.
        /// </summary>
        Task<Trip_Logs> continuetrip(int tripid, string domainname);
    }
}
