/*
 * Carries a subscription's id, name, decimal price and trip count with a client code, plus a
 * DataState value from DataLayer.Enums.
 */
using DataLayer.Enums;

namespace DataLayer.Models.Response.Vehicle
{
    public class DriverVehicle_All
    {
        public int Id { get; set; }
        public int Subscriptionid { get; set; }
        public string Subscriptioname { get; set; }
        public decimal Subscriptionprize { get; set; }
        public int Tripcount { get; set; }
        public string Clientcode { get; set; }
        public DataState DataState { get; set; }
    }
}
