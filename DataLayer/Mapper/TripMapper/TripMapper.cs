using DataLayer.Enums;
using DataLayer.Models.Child.Trip;
using DataLayer.Models.Request.Trip;

namespace DataLayer.Mapper.TripMapper
{
    /// <summary>Builds and changes tenant trips (Trip_Creation) from requests, and takes their snapshots.</summary>
    public static class TripMapper
    {
        public static Trip_Creation ConvertTo_Create_Trip(TripCreate_Request request)
        {
            var trip = new Trip_Creation();
            Copy(request, trip);
            trip.Versionstate = 1;
            return trip;
        }

        /// <summary>Copies the non-null fields of the request onto the trip.</summary>
        public static Task<Trip_Creation> UpdateTrip(Trip_Creation trip, Trip_UpdateRequest request)
        {
            Copy(request, trip);
            trip.Version += 1;
            trip.DataState = DataState.Updated;
            return Task.FromResult(trip);
        }

        public static Task<Trip_Creation> UpdateTripVehicle(Trip_Creation trip, Assign_NewVehicle request)
        {
            trip.Vehicleid = request.Vehicleid ?? trip.Vehicleid;
            trip.Vehicleno = request.Vehicleno ?? trip.Vehicleno;
            trip.Vehiclecode = request.Vehiclecode ?? trip.Vehiclecode;
            trip.Name = request.Name ?? trip.Name;
            trip.Makename = request.Makename ?? trip.Makename;
            trip.Modelname = request.Modelname ?? trip.Modelname;
            trip.Version += 1;
            trip.DataState = DataState.Updated;
            return Task.FromResult(trip);
        }

        public static Task<Trip_Creation> UpdateTripstart(Trip_Creation trip, Trip_StartEnd request)
        {
            trip.Startdate = request.Startdate ?? DateTime.Now;
            trip.Startloccoordinates = request.Startloccoordinates ?? trip.Startloccoordinates;
            trip.Startlocation = request.Startlocation ?? trip.Startlocation;
            trip.Version += 1;
            trip.DataState = DataState.Started;
            return Task.FromResult(trip);
        }

        public static Task<Trip_Creation> UpdateTripEnd(Trip_Creation trip, Trip_Enddate request)
        {
            trip.Enddate = request.Enddate ?? DateTime.Now;
            trip.Endlocation = request.Enddateendloc ?? trip.Endlocation;
            trip.Endloccoordinates = request.Endloccoordinates ?? trip.Endloccoordinates;
            trip.Version += 1;
            trip.DataState = DataState.Ended;
            return Task.FromResult(trip);
        }

        /// <summary>A snapshot of the trip as it is now, marked as the latest one.</summary>
        public static Trip_Creation_SNAP ConvertToPlanSnapShot(Trip_Creation trip) => new Trip_Creation_SNAP
        {
            Tripid = trip.Tripid,
            Trip_No = trip.Trip_No,
            Domainname = trip.Domainname,
            Version = trip.Version,
            Versionstate = trip.Versionstate,
            DataState = trip.DataState,
            Jobid = trip.Jobid,
            Vehicleid = trip.Vehicleid,
            Driverid = trip.Driverid,
            HelperId = trip.HelperId,
            Vehicleno = trip.Vehicleno,
            Drivername = trip.Drivername,
            HelperDriverName = trip.HelperDriverName,
            Traveldate = trip.Traveldate,
            Startdate = trip.Startdate,
            Enddate = trip.Enddate,
            Startlocation = trip.Startlocation,
            Droplocation = trip.Droplocation,
            Currentloccoordinates = trip.Currentloccoordinates,
            Endlocation = trip.Endlocation,
            Latest_flg = 1,
            Addtime = DateTime.Now
        };

        private static void Copy(TripCreate_Request r, Trip_Creation t)
        {
            t.Jobid = r.Jobid ?? t.Jobid;
            t.Customerid = r.Customerid ?? t.Customerid;
            t.Customername = r.Customername ?? t.Customername;
            t.Customercode = r.Customercode ?? t.Customercode;
            t.Saleordernos = r.Saleordernos ?? t.Saleordernos;
            t.Deliverynotes = r.Deliverynotes ?? t.Deliverynotes;
            t.Vehicleid = r.Vehicleid ?? t.Vehicleid;
            t.Name = r.Name ?? t.Name;
            t.Vehiclecode = r.Vehiclecode ?? t.Vehiclecode;
            t.Vehicleno = r.Vehicleno ?? t.Vehicleno;
            t.Makename = r.Makename ?? t.Makename;
            t.Modelname = r.Modelname ?? t.Modelname;
            t.Lastkmtravelled = r.Lastkmtravelled ?? t.Lastkmtravelled;
            t.Lastfueltank = r.Lastfueltank ?? t.Lastfueltank;
            t.Driverid = r.DriverId ?? t.Driverid;
            t.Drivername = r.Drivername ?? t.Drivername;
            t.Driverphno = r.Driverphno ?? t.Driverphno;
            t.Driverimage = r.Driverimage ?? t.Driverimage;
            t.HelperId = r.HelperId ?? t.HelperId;
            t.HelperDriverName = r.HelperDriverName ?? t.HelperDriverName;
            t.HelperDriverPhno = r.HelperDriverPhno ?? t.HelperDriverPhno;
            t.Helperimage = r.Helperimage ?? t.Helperimage;
            t.Lastservicedate = r.Lastservicedate ?? t.Lastservicedate;
            t.Traveldate = r.Traveldate ?? t.Traveldate;
            t.Startloccoordinates = r.Startloccoordinates ?? t.Startloccoordinates;
            t.Startlocation = r.Startlocation ?? t.Startlocation;
            t.Dropcoordinates = r.Dropcoordinates ?? t.Dropcoordinates;
            t.Droplocation = r.Droplocation ?? t.Droplocation;
            t.Mobileno = r.Mobileno ?? t.Mobileno;
            t.Store = r.Store ?? t.Store;
        }
    }
}
