/*
 * Declares the own-driver contract, which takes no domain name, unlike the domain-scoped trip and
 * user contracts. It covers trips on Trip_Master, service managers, Carai users and their
 * vehicles. The trip start and end updates return the saved Trip_Master.
 */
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

namespace BusinessRepository.IServices.ITrip_Driver
{
    public interface ITrip_OwnDriver
    {
        Task<Trip_Master> CreateTripDriver(Trip_CreatedOwn trip_CreatedOwn);
        Task<(IEnumerable<Getall_Mobile>, int counts)> GetTripallmobile(int userid);
        Task<TripDriverResponseDto> Getdriverdashboard(int id);
        (int pendingCount, int startedCount, int endedCount, int totalCount) CalculateCountsFromJson(string jsonString);
        Task<Trip_Master> UpdateVehicleStart(Trip_StartEnd trip_StartEnd);
        Task<Trip_Master> GetByTripIdNormal(int tripid);
        Task<Trip_Master> UpdateVehicleEnd(Trip_Enddate trip_Enddate);
        /// <summary>
        /// Service managers are created and updated through separate request types, and both calls
        /// return Service_OpManager.
        /// </summary>
        Task<Service_OpManager> CreateServiceManager(ServiceManager_Creation serviceManager_Creation);
        Task<Service_OpManager> UpdateserviceAsync(ServiceManager_Update manager_Update);
        Task<CaraiUser_Creation> UpdateCaraiUser(Update_CaraiUser update_CaraiUser);
        Task<CaraiUser_Creation> GetByUserIdNormal(int userid);
        Task<CaraiUser_Creation> GetByEmailOrPhoneExcluding(string email, string phone, int userId);
        Task<Vehicle_CreationCarai> Updatevehicle(Vehicle_CreateCarai vehicle_CreateCarai);
        /// <summary>
        /// Vehicles are read by vehicle id together with a user id.
        /// </summary>
        Task<Vehicle_All> GetByVehicleNormal(int vc_id, int user_id);
        Task<CaraiUserServiceDetails> GetByDriverrmal(int userid);
        Task<Service_OpManager> GetByserviceid(int userid);
        /// <summary>
        /// Reports only a bool and takes no domain name, unlike the DeleteUserAsync in
        /// IUser_Management.
        /// </summary>
        Task<bool> DeleteUserAsync(int id);
    }
}
