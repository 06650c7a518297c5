/*
 * Handles trips for a tenant identified by domainname: creating them with a running trip number,
 * listing and paging them, and updating, starting, ending, pausing and soft-deleting them. A trip
 * links to a driver, a helper and a vehicle. Create, update and pause write the trip id onto those
 * rows, and delete clears it. Most writes append a TripMapper snapshot to TripSnap. Update, start,
 * end and pause push a Db_Live record through Firebase_services when Customerinfo.GetCusinfo
 * allows it for the domain and a branch code is found. List results pass phone numbers through
 * DriverValidation and prefix image paths with the domain.
 */
using BusinessRepository.IServices.ITrip_Details;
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

namespace BusinessRepository.Services.Trip_Details
{
    public class Trip_Service : ITrip_Service
    {
        public async Task<Trip_Creation> CreateTrip(TripCreate_Request tripCreate_Request, string domainname)

        {
            var entity = TripMapper.ConvertTo_Create_Trip(tripCreate_Request);
            // Trip numbers take the form TRIP/<year>/<seven digits>. The first trip of a domain
            // gets sequence 0000001.
            int currentYear = DateTime.Now.Year;
            string prefix = "TRIP";
            string initialSequenceNumber = "0000001";
            string tripno = $"{prefix}/{currentYear}/{initialSequenceNumber}";
            // The previous number comes from the domain's trip with the highest Tripid.
            var lastRecord = await DBContext.Instance.Trip_Creation
                  .Where(r => r.Domainname == domainname)
               .OrderByDescending(r => r.Tripid)
               .Select(r => r.Trip_No)
               .FirstOrDefaultAsync();

            // Only the sequence part is carried over, and the year part is always the current
            // year, so numbering continues rather than restarting when the year changes. For
            // example, TRIP/<year>/0000041 yields TRIP/<current year>/0000042. D7 only pads, so
            // numbers above seven digits simply grow wider. The stored number must split into at
            // least three parts with a numeric third part, or the indexing or int.Parse throws.
            if (!string.IsNullOrEmpty(lastRecord))
            {
                string[] parts = lastRecord.Split('/');
                int lastSequenceNumber = int.Parse(parts[2]);
                tripno = $"{prefix}/{currentYear}/{(lastSequenceNumber + 1):D7}";
            }

            entity.Trip_No = tripno;
            entity.Domainname = domainname;
            entity.Version = 1;
            entity.DataState = DataLayer.Enums.DataState.Created;

            // The trip is added but not saved yet. The snapshot and the links below read
            // entity.Tripid as it stands before SaveChangesAsync, and the single save at the end
            // commits all of them together.
            await DBContext.Instance.Trip_Creation
                .AddAsync(entity);

            if (!entity.Tripid.Equals(null))
            {
                var snap = TripMapper.ConvertToPlanSnapShot(entity);
                await DBContext.Instance.TripSnap.AddAsync(snap);
            }
            // Links are made only when Tripid is nonzero. The driver row gets Tripid, the helper's
            // row gets Tripid_helper and the vehicle row gets Tripid. A missing driver, helper or
            // vehicle is skipped.
            if (entity.Tripid !=0)
            {
                var drivercheck = await DBContext.Instance.DriverAccount.FirstOrDefaultAsync(x => x.Driverid == tripCreate_Request.DriverId);
                if (drivercheck != null)
                {
                    drivercheck.Tripid = entity.Tripid;
                    DBContext.Instance.DriverAccount.Update(drivercheck);
                }
                var helperCheck = await DBContext.Instance.DriverAccount.FirstOrDefaultAsync(x => x.Driverid == tripCreate_Request.HelperId);
                if (helperCheck != null)
                {
                    helperCheck.Tripid_helper = entity.Tripid;
                    DBContext.Instance.DriverAccount.Update(helperCheck);
                }
               
                var vehicleCheck = await DBContext.Instance.Vehicle.FirstOrDefaultAsync(x => x.Vehicleid == tripCreate_Request.Vehicleid);
                if (vehicleCheck != null)
                {
                    vehicleCheck.Tripid = entity.Tripid;
                    DBContext.Instance.Vehicle.Update(vehicleCheck);
                }
            }

         
            await DBContext.Instance.SaveChangesAsync();
            return entity;
        }

        /// <summary>
        /// Returns every trip of the domain with Versionstate at most 1, newest first, with no
        /// paging.
        /// </summary>
        public async Task<IEnumerable<Get_Tripall>> GetTripall(string domainname)
        {
            var items = await DBContext.Instance.Trip_Creation
                .Where(t => t.Domainname == domainname && t.Versionstate <= 1)
                .OrderByDescending(c => c.Tripid)
                .Select(c => new Get_Tripall
                {
                    Tripid = c.Tripid,
                    Domainname = c.Domainname,
                    Trip_No = c.Trip_No,
                    Jobid = c.Jobid,
                    Customername = c.Customername,
                    Customercode = c.Customercode,
                    Saleordernos = c.Saleordernos,
                    Deliverynotes = c.Deliverynotes,
                    Vehicleid = c.Vehicleid,
                    Name = c.Name,
                    Vehiclecode = c.Vehiclecode,
                    Vehicleno = c.Vehicleno,
                    Makename = c.Makename,
                    Modelname = c.Modelname,
                    Lastkmtravelled = c.Lastkmtravelled,
                    Lastfueltank = c.Lastfueltank,
                    Driverid = c.Driverid,
                    Drivername = c.Drivername,
                    Driverphno = c.Driverphno,
                    Startdate = c.Startdate,
                    Driverimage = c.Driverimage,
                    HelperId = c.HelperId,
                    HelperDriverName = c.HelperDriverName,
                    HelperDriverPhno = c.HelperDriverPhno,
                    Helperimage = c.Helperimage,
                    Lastservicedate = c.Lastservicedate,
                    Startloccoordinates = c.Startloccoordinates,
                    Startlocation = c.Startlocation,
                    Dropcoordinates = c.Dropcoordinates,
                    Droplocation = c.Droplocation,
                    Mobileno = c.Mobileno,
                    Traveldate=c.Traveldate,
                    
                    
                })
                .AsNoTracking()
                .ToListAsync();

            // Phone numbers go through DriverValidation.NumberpermissionAccess with the item's own
            // Domainname, so this loop must run before Domainname is cleared below. Only
            // Driverimage gets the domain prefix; Helperimage is returned as stored.
            items.ForEach(item =>
            {
                if (!string.IsNullOrEmpty(item.Driverphno))
                {
                    item.Driverphno = DriverValidation.NumberpermissionAccess(item.Driverphno, item.Domainname);
                }


                if (!string.IsNullOrEmpty(item.HelperDriverPhno))
                {
                    item.HelperDriverPhno = DriverValidation.NumberpermissionAccess(item.HelperDriverPhno, item.Domainname);
                }
                
                if (!string.IsNullOrEmpty(item.Driverimage))
                {
                    item.Driverimage = domainname + item.Driverimage;
                }

                // Domainname is blanked so the response does not carry the tenant's domain.
                item.Domainname = null;

            });



            return items;
        }

        /// <summary>
        /// A paged form of GetTripall that also projects Store and can filter by travel date and by
        /// store.
        /// </summary>
        public async Task<(List<Get_Tripall> items, int totalCount)> GetTripAsync(CompanyRequest queryParameters, string domainname)

        {
            var query = DBContext.Instance.Trip_Creation
                .Where(t => t.Domainname == domainname && t.Versionstate <= 1)
                .OrderByDescending(c => c.Tripid)
                .Select(c => new Get_Tripall
                {
                    Tripid = c.Tripid,
                    Domainname = c.Domainname,
                    Trip_No = c.Trip_No,
                    Jobid = c.Jobid,
                    Customername = c.Customername,
                    Customercode = c.Customercode,
                    Saleordernos = c.Saleordernos,
                    Deliverynotes = c.Deliverynotes,
                    Vehicleid = c.Vehicleid,
                    Name = c.Name,
                    Vehiclecode = c.Vehiclecode,
                    Vehicleno = c.Vehicleno,
                    Makename = c.Makename,
                    Modelname = c.Modelname,
                    Lastkmtravelled = c.Lastkmtravelled,
                    Lastfueltank = c.Lastfueltank,
                    Driverid = c.Driverid,
                    Drivername = c.Drivername,
                    Driverphno = c.Driverphno,
                    Startdate = c.Startdate,
                    Driverimage = c.Driverimage,
                    HelperId = c.HelperId,
                    HelperDriverName = c.HelperDriverName,
                    HelperDriverPhno = c.HelperDriverPhno,
                    Helperimage = c.Helperimage,
                    Lastservicedate = c.Lastservicedate,
                    Startloccoordinates = c.Startloccoordinates,
                    Startlocation = c.Startlocation,
                    Dropcoordinates = c.Dropcoordinates,
                    Droplocation = c.Droplocation,
                    Mobileno = c.Mobileno,
                    Traveldate = c.Traveldate,
                    Store = c.Store,
                })
                .AsNoTracking();

            // The date range applies only when both dates are given, and it covers whole days.
            // FromDate is cut to midnight and ToDate is extended to its last tick, so a FromDate
            // and ToDate on the same day match any travel time on that day.
            if (queryParameters.FromDate != null && queryParameters.ToDate != null)
            {
                var fromDate = queryParameters.FromDate.Value.Date;
                var endDate = queryParameters.ToDate.Value.Date.AddDays(1).AddTicks(-1);
                query = query.Where(a => a.Traveldate >= fromDate && a.Traveldate <= endDate);
            }
            // A Storeid of 0 means no store filter.
            if (queryParameters.Storeid != 0)
            {
                query = query.Where(a => a.Store == queryParameters.Storeid);
            }

            // pageindex counts from 1. For example, pageindex 3 with pagesize 20 skips 40 rows and
            // takes 20.
            var items = await query.OrderByDescending(c => c.Tripid)
                .Skip((queryParameters.pageindex - 1) * queryParameters.pagesize)
                .Take(queryParameters.pagesize)
                .ToListAsync();

            items.ForEach(item =>
            {
                if (!string.IsNullOrEmpty(item.Driverphno))
                {
                    item.Driverphno = DriverValidation.NumberpermissionAccess(item.Driverphno, item.Domainname);
                }


                if (!string.IsNullOrEmpty(item.HelperDriverPhno))
                {
                    item.HelperDriverPhno = DriverValidation.NumberpermissionAccess(item.HelperDriverPhno, item.Domainname);
                }
                
                if (!string.IsNullOrEmpty(item.Driverimage))
                {
                    item.Driverimage = domainname + item.Driverimage;
                }

                item.Domainname = null;
            });

            // The count runs as a separate query over the filtered but unpaged query, so
            // totalCount is the number of matching trips, not the size of the page.
            var totalCount = await query.CountAsync();

            return (items, totalCount);
        }

        /// <summary>
        /// Throws when the trip is not in this domain. Vehicle, driver and helper may each come
        /// back null. Images are prefixed on untracked copies, so the stored paths stay unchanged,
        /// and a null Image becomes just the domain name.
        /// </summary>
        public async Task<TripResponseDto> GetTripById(int id, string domainname)
        {
            var trip = await DBContext.Instance.Trip_Creation.AsNoTracking().FirstOrDefaultAsync(m => m.Domainname == domainname && m.Tripid == id);
            if (trip==null)
            {
                throw new Exception("Trip is Invalid");
            }
            var vehicle = await DBContext.Instance.Vehicle.AsNoTracking().FirstOrDefaultAsync(m => m.Vehicleid == trip.Vehicleid);
            var driver = await DBContext.Instance.DriverAccount.AsNoTracking().FirstOrDefaultAsync(m => m.Driverid == trip.Driverid);
            var helper = await DBContext.Instance.DriverAccount.AsNoTracking().FirstOrDefaultAsync(m => m.Driverid == trip.HelperId);
            if (driver != null)
            {
                driver.Image = domainname + driver.Image;
            }
            if (helper != null)
            {
                helper.Image = domainname + helper.Image;
            }
            TripResponseDto tripResponseDto = new TripResponseDto();
            tripResponseDto.vehicle = vehicle;
            tripResponseDto.driver = driver;
            tripResponseDto.helper = helper;
            return tripResponseDto;
        }

        /// <summary>
        /// Applies the update, relinks the driver, helper and vehicle, and saves. It then refreshes
        /// the trip's current location from vehicle tracking, may push a Firebase record, and saves
        /// a snapshot last. Returns null when the trip is not in this domain.
        /// </summary>
        public async Task<Trip_Creation> UpdateTripAsync(Trip_UpdateRequest trip_Update, string domainname)
        {
            var entity = await DBContext.Instance.Trip_Creation.FirstOrDefaultAsync(m => m.Tripid == trip_Update.Tripid && m.Domainname == domainname);
            if (entity != null)
            {

                entity = await TripMapper.UpdateTrip(entity, trip_Update);
                var entityUpdated = DBContext.Instance.Trip_Creation.Update(entity);
                    if (entity.Tripid != 0 && entity.Tripid!=null)
                    {
                        // These rows are read untracked and then attached through Update, which
                        // marks every column as modified, so the whole row is written back.
                        var drivercheck = await DBContext.Instance.DriverAccount.AsNoTracking().FirstOrDefaultAsync(x => x.Driverid == entity.Driverid);
                        if (drivercheck != null)
                        {
                            drivercheck.Tripid = entity.Tripid;
                              DBContext.Instance.DriverAccount.Update(drivercheck);
                        }
                        var helpercheck = await DBContext.Instance.DriverAccount.AsNoTracking().FirstOrDefaultAsync(x => x.Driverid == entity.HelperId);
                        if (helpercheck != null)
                        {
                            helpercheck.Tripid_helper = entity.Tripid;
                              DBContext.Instance.DriverAccount.Update(helpercheck);
                        }
                        var vehiclecheck = await DBContext.Instance.Vehicle.AsNoTracking().FirstOrDefaultAsync(x => x.Vehicleid == entity.Vehicleid);
                        if (vehiclecheck != null)
                        {
                            vehiclecheck.Tripid = entity.Tripid;
                              DBContext.Instance.Vehicle.Update(vehiclecheck);
                        }

                    }
                await DBContext.Instance.SaveChangesAsync();

                if (entityUpdated.Entity != null)
                {
                    // The driver, vehicle and customer are loaded again after the save for the
                    // tracking and notification steps.
                    var driver = await DBContext.Instance.DriverAccount.FirstOrDefaultAsync(m => m.Driverid == entity.Driverid);
                    var vehicle = await DBContext.Instance.Vehicle.FirstOrDefaultAsync(m => m.Vehicleid == entity.Vehicleid);
					var cusInfo = await DBContext.Instance.Customer.FirstOrDefaultAsync(m => m.Customerid == entity.Customerid);

                    string? latitude = null;
                    string? longitude = null;

					//Live Tracking after update

					if (vehicle!=null)
                    {
                        if (vehicle.Vehicleno != null)
                        {

                            // Get the tracking data for the given vehicle number
                            var dataJson = await RadixTracking.TrackingData(vehicle.Vehicleno);


                            // Get the positions from the tracking response
                            var positions = RadixTracking.GetLocalPositions(dataJson);
                            // Only the first tracked position is used. latitude and longitude keep
                            // its values even when they are zero. The trip's location fields and
                            // the extra save happen only for a nonzero pair. With no position both
                            // stay null, and the Firebase record then gets "0".
                            var positionToEnd = positions.FirstOrDefault();
                            latitude = positionToEnd?.Latitude.ToString();
                            longitude = positionToEnd?.Longitude.ToString();
                            if (positionToEnd != null && positionToEnd.Latitude != 0 && positionToEnd.Longitude != 0)
                            {
                                string? link = $"https://maps.google.com/?q={positionToEnd.Latitude},{positionToEnd.Longitude}";
								// Update the current location of the trip
								entity.CurrentloccoordinatesLink = link;
                                // Currentloccoordinates is stored as "latitude,longitude" next to
                                // the map link.
                                entity.Currentloccoordinates = positionToEnd.Latitude + "," + positionToEnd.Longitude;
                                DBContext.Instance.Trip_Creation.Update(entity);
                                   await DBContext.Instance.SaveChangesAsync();


							}
                            
                        }
                    }


                    //Firebase
                    if (!string.IsNullOrEmpty(domainname)&&Customerinfo.GetCusinfo(domainname))
                    {
                        var fieldmap = new Dictionary<string, object>();
                        fieldmap.Add(FirebaseTable.Db_Notify.ToString(), FirebaseTable.Trip_Created.ToString());

                        // The branch code comes from the customer's Branchcode. Without a customer
                        // or a matching BranchMaster row, no Firebase record is sent.
                        var branch = cusInfo == null ? null : await DBContext.Instance.BranchMaster.Where(x=>x.Id==cusInfo.Branchcode).Select(x=>x.Code).FirstOrDefaultAsync();

                        if (branch != null)
                        {
                            // The record's ID is the current local time in ticks at the moment of
                            // sending.
                            long ticks = DateTime.Now.Ticks;
                            var db_Live = new Db_Live
                            {
                                ID = ticks,
                                lastupdatedtime = FirebaseTable.Trip_Created.ToString(),
                                Tripid = entity.Tripid.ToString(),
                                Drivername = driver?.Drivername ?? "N/A",
                                Drivernumber = driver?.Phoneno ?? "N/A",
                                Location = null,
                                LocLink = null,
                                Vehno = vehicle?.Vehicleno ?? "N/A",
                                Title = "Trip",
                                TripStatus = TripMode.Create.ToString(),
                                Profile = driver?.Image,
                                Latitude = latitude ?? "0",
                                Longitude = longitude ?? "0",
                                River_Latitude = driver?.DriverLoginLat ?? 209,
                                River_Longitude = driver?.DriverLoginLon ?? 09
                            };


                            await Firebase_services.Db_connection(db_Live, domainname, TripMode.Create.ToString(), fieldmap, branch);

                        }
                    }
                    

                    // The snapshot is taken last, so it includes any current location written
                    // above.
                    var snap = TripMapper.ConvertToPlanSnapShot(entity);
                    await DBContext.Instance.TripSnap.AddAsync(snap);
                    await DBContext.Instance.SaveChangesAsync();
                }


            }
            return entity;
        }

        /// <summary>
        /// Returns the tracked trip with its DriverAccount navigation set to an untracked driver
        /// copy whose Image carries the domain prefix. Returns null if the trip is not in this
        /// domain.
        /// </summary>
        public async Task<Trip_Creation> GetByTripIdNormal(int tripid, string domainname)
        {
            var tripDetail = await DBContext.Instance.Trip_Creation.FirstOrDefaultAsync(m => m.Tripid == tripid && m.Domainname == domainname);
            if (tripDetail != null)
            {
                var Driver = await DBContext.Instance.DriverAccount.AsNoTracking().FirstOrDefaultAsync(m => m.Driverid == tripDetail.Driverid);
                if (Driver != null)
                {
                    Driver.Image = domainname + Driver.Image;
                }
                tripDetail.DriverAccount = Driver;
            }
            return tripDetail;

        }
        /// <summary>
        /// Frees the driver, helper and vehicle by clearing their trip fields, looking each one up
        /// within the same domain. It then hides the trip by renaming its Domainname.
        /// </summary>
        public async Task<bool> DeleteTripAsync(int id, string domainname)
        {
            var delete = await DBContext.Instance.Trip_Creation.FirstOrDefaultAsync(x => x.Tripid == id && x.Domainname == domainname);
            if (delete is not null)
            {
                //Remove Assigned datas
                var driver = await DBContext.Instance.DriverAccount.AsNoTracking().FirstOrDefaultAsync(x => x.Driverid == delete.Driverid && x.Domainname == domainname);
                if (driver is not null)
                {
                    driver.Tripid = null;
                    DBContext.Instance.DriverAccount.Update(driver);
                }
                var helper = await DBContext.Instance.DriverAccount.AsNoTracking().FirstOrDefaultAsync(x => x.Driverid == delete.HelperId && x.Domainname == domainname);
                if (helper is not null)
                {
                    helper.Tripid_helper = null;
                    DBContext.Instance.DriverAccount.Update(helper);

                }
                var vehicle = await DBContext.Instance.Vehicle.AsNoTracking().FirstOrDefaultAsync(x => x.Vehicleid == delete.Vehicleid && x.Domainname == domainname);
                if (vehicle is not null)
                {
                    vehicle.Tripid = null;
                    DBContext.Instance.Vehicle.Update(vehicle);
                }

                // Appending the id moves the trip out of its domain. For domain d1 and trip 42 the
                // value becomes d1_42, so every query here that filters on Domainname no longer
                // finds it, and a second delete returns false.
                delete.Domainname = $"{delete.Domainname}_{id}";
                var entityUpdated = DBContext.Instance.Trip_Creation.Update(delete);
                await DBContext.Instance.SaveChangesAsync();
                // One SoftDeleteRepo record is kept per domain and trip. It is added only if none
                // exists, mapped from the renamed trip.
                var softdelete = await DBContext.Instance.SoftDeleteRepo.FirstOrDefaultAsync(s => s.Domainname == domainname && s.Tripid == id);
                if (softdelete == null)
                {
                    var entitydelete = SoftDeleteMapper.Convert_Trip(entityUpdated.Entity);
                    await DBContext.Instance.SoftDeleteRepo.AddAsync(entitydelete);
                    await DBContext.Instance.SaveChangesAsync();
                }
                return true;
            }
            return false;

        }

        /// <summary>
        /// Replaces the trip's vehicle data through TripMapper and records a snapshot. Unlike
        /// UpdateTripAsync, it does not write the trip id onto the vehicle row. Returns null when
        /// the trip is not in this domain.
        /// </summary>
        public async Task<Trip_Creation> UpdateNewVehicleAsync(Assign_NewVehicle assign_NewVehicle, string domainname)
        {
            var entity = await DBContext.Instance.Trip_Creation.FirstOrDefaultAsync(m => m.Tripid == assign_NewVehicle.Tripid && m.Domainname == domainname);
            if (entity != null)
            {
                entity = await TripMapper.UpdateTripVehicle(entity, assign_NewVehicle);
                var entityUpdated = DBContext.Instance.Trip_Creation.Update(entity);
                await DBContext.Instance.SaveChangesAsync();

                if (entityUpdated.Entity != null)
                {

                    var snap = TripMapper.ConvertToPlanSnapShot(entity);

                    await DBContext.Instance.TripSnap.AddAsync(snap);
                    await DBContext.Instance.SaveChangesAsync();

                }


            }
            return entity;
        }

        /// <summary>
        /// Throws when the trip is missing, or when no company exists for the domain. The company
        /// check comes only after the related rows are loaded.
        /// </summary>
        public async Task<TripDriverResponseDto> Getdriverdashboard(int id, string domainname)
        {
            var trip = await DBContext.Instance.Trip_Creation.AsNoTracking().FirstOrDefaultAsync(m => m.Domainname == domainname && m.Tripid == id);
            if (trip == null)
            {
                throw new Exception("Trip is Invalid");
            }
            var vehicle = await DBContext.Instance.Vehicle.AsNoTracking().FirstOrDefaultAsync(m => m.Vehicleid == trip.Vehicleid);
            var driver = await DBContext.Instance.DriverAccount.AsNoTracking().FirstOrDefaultAsync(m => m.Driverid == trip.Driverid);
            var company = await DBContext.Instance.CompanyCreation.AsNoTracking().FirstOrDefaultAsync(m => m.Domainname == domainname);
            var helper = await DBContext.Instance.DriverAccount.AsNoTracking().FirstOrDefaultAsync(m => m.Driverid == trip.HelperId);
            if (driver != null)
            {
                driver.Image = domainname + driver.Image;
            }
            if (helper != null)
            {
                helper.Image = domainname + helper.Image;
            }
            TripDriverResponseDto tripResponseDto = new TripDriverResponseDto();
            tripResponseDto.vehicle = vehicle;
            tripResponseDto.driver = driver;
            tripResponseDto.helper = helper;
            if (company == null)
            {
                throw new Exception("Invalid Company");
            }
            // Istrip_start is 1 when the company flag is 1. Otherwise it is 1 only for a trip with
            // a nonzero Jobid, and 0 for any other trip.
            if (company.Istrip_start == 1)
            {
                tripResponseDto.Istrip_start = 1;
            }
            else
            {
                if (trip.Jobid != 0)
                {
                    tripResponseDto.Istrip_start = 1;
                }
                else
                {
                    tripResponseDto.Istrip_start = 0;
                }
            }

            return tripResponseDto;
        }
        /// <summary>
        /// Applies the start fields, saves, adds a snapshot and saves again. It then notifies
        /// Firebase with TripMode.Start when the domain allows it and the driver's branch resolves
        /// to a code.
        /// </summary>
        public async Task<Trip_Creation> UpdateVehicleStart(Trip_StartEnd trip_StartEnd, string domainname)
        {
            var entity = await DBContext.Instance.Trip_Creation.FirstOrDefaultAsync(m => m.Tripid == trip_StartEnd.Tripid && m.Domainname == domainname);
            if (entity != null)
            {
                entity = await TripMapper.UpdateTripstart(entity, trip_StartEnd);
                var entityUpdated = DBContext.Instance.Trip_Creation.Update(entity);
                await DBContext.Instance.SaveChangesAsync();


                if (!entityUpdated.Equals(null))
                {
                    var snap = TripMapper.ConvertToPlanSnapShot(entity);
                    await DBContext.Instance.TripSnap.AddAsync(snap);
                        await DBContext.Instance.SaveChangesAsync();
                }

                if(!string.IsNullOrEmpty(domainname) && Customerinfo.GetCusinfo(domainname))
                {
                    var driverphone = await DBContext.Instance.DriverAccount.FirstOrDefaultAsync(m => m.Driverid == entity.Driverid);
					// Here the branch comes from the driver's Branch, not from a customer as in
					// UpdateTripAsync. Without a driver, no record is sent.
					var branch = driverphone == null ? null : await DBContext.Instance.BranchMaster.Where(x => x.Id == driverphone.Branch).Select(x => x.Code).FirstOrDefaultAsync();

					var fieldmap = new Dictionary<string, object>();
					fieldmap.Add(FirebaseTable.Db_Notify.ToString(), FirebaseTable.Trip_Upadted.ToString());

					if (branch != null)
                    {
						long ticks = DateTime.Now.Ticks;
						var db_Live = new Db_Live
						{
							ID = ticks,
							lastupdatedtime = FirebaseTable.Trip_Upadted.ToString(),
							Tripid = entity.Tripid.ToString(),
							Drivername = driverphone?.Drivername ?? "N/A",
							Drivernumber = driverphone?.Phoneno ?? "N/A",
							Location = driverphone?.DriverLoginLocation,
							LocLink = null,
							Vehno = null,
							Title = "Trip",
							TripStatus = TripMode.Start.ToString(),
							Profile = driverphone?.Image,
							Latitude = null,
							Longitude = null,
							River_Latitude = driverphone?.DriverLoginLat ?? 0,
							River_Longitude = driverphone?.DriverLoginLon ?? 0
						};

						await Firebase_services.Db_connection(db_Live,domainname, TripMode.Start.ToString(),fieldmap, branch);

					}
                    
                }


            }
            return entity;
        }
        /// <summary>
        /// Follows the same flow as UpdateVehicleStart, but with TripMode.End. The record's
        /// Location is the request's end location or "N/A", and Latitude and Longitude are sent as
        /// "0".
        /// </summary>
        public async Task<Trip_Creation> UpdateVehicleEnd(Trip_Enddate trip_Enddate, string domainname)
        {
            var entity = await DBContext.Instance.Trip_Creation.FirstOrDefaultAsync(m => m.Tripid == trip_Enddate.Tripid && m.Domainname == domainname);
            if (entity != null)
            {
                entity = await TripMapper.UpdateTripEnd(entity, trip_Enddate);
                var entityUpdated = DBContext.Instance.Trip_Creation.Update(entity);
                await DBContext.Instance.SaveChangesAsync();


                if (!entityUpdated.Equals(null))
                {
                    var snap = TripMapper.ConvertToPlanSnapShot(entity);
                    await DBContext.Instance.TripSnap.AddAsync(snap);
                        await DBContext.Instance.SaveChangesAsync();
                }

				if (!string.IsNullOrEmpty(domainname) && Customerinfo.GetCusinfo(domainname))
				{
					var driverphone = await DBContext.Instance.DriverAccount.FirstOrDefaultAsync(m => m.Driverid == entity.Driverid);
					var branch = driverphone == null ? null : await DBContext.Instance.BranchMaster.Where(x => x.Id == driverphone.Branch).Select(x => x.Code).FirstOrDefaultAsync();

					var fieldmap = new Dictionary<string, object>();
					fieldmap.Add(FirebaseTable.Db_Notify.ToString(), FirebaseTable.Trip_Upadted.ToString());

					if (branch != null)
					{
						long ticks = DateTime.Now.Ticks;
						var db_Live = new Db_Live
						{
							ID = ticks,
							lastupdatedtime = FirebaseTable.Trip_Upadted.ToString(),
							Tripid = entity.Tripid.ToString(),
							Drivername = driverphone?.Drivername ?? "N/A",
							Drivernumber = driverphone?.Phoneno ?? "N/A",
							Location = trip_Enddate?.Enddateendloc ?? "N/A",
							LocLink = null,
							Vehno = null,
							Title = "Trip",
							TripStatus = TripMode.End.ToString(),
							Profile = driverphone?.Image,
							Latitude = "0",
							Longitude = "0",
							River_Latitude = driverphone?.DriverLoginLat ?? 0,
							River_Longitude = driverphone?.DriverLoginLon ?? 0
						};

						await Firebase_services.Db_connection(db_Live,domainname, TripMode.End.ToString(), fieldmap, branch);

					}

				}


			}
            return entity;
        }
        /// <summary>
        /// Returns every log row of the trip in this domain, tracked and with no ordering. An
        /// unknown trip gives an empty list.
        /// </summary>
        public async Task<List<Trip_Logs>> GetByTriplogID(int tripid, string domainname)
        {

            var log = await DBContext.Instance.Trip_Logs
                       .Where(u => u.Tripid == tripid && u.Domainname == domainname)
                       .ToListAsync();
            return log;
        }
        /// <summary>
        /// Lists the trips where the user is either the driver or the helper, newest first, and
        /// adds delivery counts from each trip's job. totalCount is just the number of rows
        /// returned, since nothing is paged.
        /// </summary>
        public async Task<(IEnumerable<Getall_Mobile> items, int totalCount)> GetTripallmobile(int userid, string domainname)
        {
            var items = await DBContext.Instance.Trip_Creation
                .Where(t => t.Domainname == domainname && t.Versionstate <= 1 && (t.Driverid == userid || t.HelperId == userid))
                .OrderByDescending(c => c.Tripid)
                .Select(c => new Get_Tripall
                {
                    Tripid = c.Tripid,
                    Trip_No = c.Trip_No,
                    Jobid = c.Jobid,
                    Customername = c.Customername,
                    Customercode = c.Customercode,
                    Saleordernos = c.Saleordernos,
                    Deliverynotes = c.Deliverynotes,
                    Vehicleid = c.Vehicleid,
                    Name = c.Name,
                    Vehiclecode = c.Vehiclecode,
                    Vehicleno = c.Vehicleno,
                    Makename = c.Makename,
                    Modelname = c.Modelname,
                    Lastkmtravelled = c.Lastkmtravelled,
                    Lastfueltank = c.Lastfueltank,
                    Driverid = c.Driverid,
                    Drivername = c.Drivername,
                    Driverphno = c.Driverphno,
                    Startdate = c.Startdate,
                    HelperId = c.HelperId,
                    HelperDriverName = c.HelperDriverName,
                    HelperDriverPhno = c.HelperDriverPhno,
                    Lastservicedate = c.Lastservicedate,
                    Startloccoordinates = c.Startloccoordinates,
                    Startlocation = c.Startlocation,
                    Dropcoordinates = c.Dropcoordinates,
                    Droplocation = c.Droplocation,
                    Mobileno = c.Mobileno,
                    Image=c.Driverimage,
                    Helperimage=c.Helperimage,
                    Traveldate=c.Traveldate

                })
                .AsNoTracking()
                .ToListAsync();
            var itemall = new List<Getall_Mobile>();
            items.ForEach(i =>
                {
                    var getdata = new Getall_Mobile();
                    getdata.Tripid = i.Tripid;
                    getdata.Trip_No = i.Trip_No;
                    getdata.Jobid = i.Jobid;
                    getdata.Customername =  i.Customername;
                    getdata.Customercode = i.Customercode;
                    getdata.Saleordernos = i.Saleordernos;
                    getdata.Deliverynotes = i.Deliverynotes;
                    getdata.Vehicleid = i.Vehicleid;
                    getdata.Name = i.Name;
                    getdata.Vehiclecode = i.Vehiclecode;
                    getdata.Vehicleno = i.Vehicleno;
                    getdata.Makename = i.Makename;
                    getdata.Modelname = i.Modelname;
                    getdata.Lastkmtravelled = i.Lastkmtravelled;
                    getdata.Lastfueltank = i.Lastfueltank;
                    getdata.Driverid = i.Driverid;
                    getdata.Drivername = i.Drivername;
                    // Phones are masked with the domainname parameter, because Domainname is not
                    // projected here. An empty phone stays null on the result.
                    if (!string.IsNullOrEmpty(i.Driverphno))
                    {
                        getdata.Driverphno = DriverValidation.NumberpermissionAccess(i.Driverphno, domainname);
                    }
                    getdata.Startdate = i.Startdate;
                    getdata.HelperId = i.HelperId;
                    getdata.HelperDriverName = i.HelperDriverName;
                    if (!string.IsNullOrEmpty(i.HelperDriverPhno))
                    {
                        getdata.HelperDriverPhno = DriverValidation.NumberpermissionAccess(i.HelperDriverPhno, domainname);
                    }
                    getdata.Lastservicedate = i.Lastservicedate;
                    getdata.Startloccoordinates = i.Startloccoordinates;
                    getdata.Startlocation = i.Startlocation;
                    getdata.Dropcoordinates = i.Dropcoordinates;
                    getdata.Droplocation = i.Droplocation;
                    getdata.Traveldate = i.Traveldate;    
                    // Both images are prefixed without any check, so a trip with no image returns
                    // just the domain name.
                    getdata.Image = domainname+i.Image;
                    getdata.Helperimage = domainname+i.Helperimage;
                    int totalcount = 0;
                    int deliverycount = 0;
                    int deliveredcount = 0;
                    int pendingcount=0;
                    string currenttrip = null;
                    string schedule = null;
                    // Trips without a job keep zero counts and a null CurrentTrip and
                    // TripSchedule.
                    if(i.Jobid !=0 && i.Jobid != null)
                    {
                        // One synchronous Job query runs for each trip that has a job.
                        var counts = DBContext.Instance.Job.AsNoTracking().FirstOrDefault(x => x.Id == i.Jobid);
                        if(!string.IsNullOrEmpty(counts?.Status))
                        {
                            (totalcount, pendingcount, deliveredcount, deliverycount) = CalculateCountsFromJson(counts.Status);

                        }
                        if(!string.IsNullOrEmpty(counts?.Currentstatus)) 
                        {
                            currenttrip = counts.Currentstatus;
                        }
                        // A status of "Yet to Start" gives Scheduled Trip and "Completed" gives
                        // Completed Trip. Any other status, including a missing job row, gives
                        // Current Trip.
                        if (counts?.Currentstatus=="Yet to Start")
                        {
                            schedule = "Scheduled Trip";
                        }else if (counts?.Currentstatus == "Completed")
                        {
                            schedule = "Completed Trip";
                        }else
                        {
                            schedule = "Current Trip";
                        }
                    }
                    getdata.TotalCount = totalcount;
                    getdata.Pendingcount= pendingcount;
                    getdata.DeliverCount  = deliverycount;
                    getdata.DeliveredCount  = deliveredcount;
                    getdata.CurrentTrip = currenttrip;
                    getdata.TripSchedule = schedule;

                    itemall.Add(getdata);
                });




            int totalCount = itemall.Count();
            return (itemall, totalCount);
        }


        /// <summary>
        /// Reads a JSON array of delivery objects. Each object adds its deliveryitem count to the
        /// total, and also to either delivered or deliver depending on Delivered. GpdReturn adds
        /// one to pending per object, not per item. Example: one object with 3 items and GpdReturn
        /// true, plus one with 2 items and Delivered true, gives total 5, pending 1, delivered 2,
        /// deliver 3. Elements that are not objects are skipped; an object lacking delivery or
        /// deliveryitem throws.
        /// </summary>
        public (int TotalCount, int PendingCount, int DeliveredCount, int DeliverCount) CalculateCountsFromJson(string jsonString)
        {
            int totalCount = 0;
            int pendingCount = 0;
            int deliveredCount = 0;
            int deliverCount = 0;
            if (!string.IsNullOrEmpty(jsonString))
            {
                var jsonArray = JArray.Parse(jsonString);

                foreach (var item in jsonArray)
                {
                    if (item is JObject obj)
                    {
                        int count = obj["delivery"]["deliveryitem"].Count();
                        totalCount += count;

                        // bool.TryParse accepts a JSON boolean or the text "true" or "false". A
                        // missing or other value counts as false.
                        if (bool.TryParse(obj["delivery"]["GpdReturn"]?.ToString(), out bool gpdReturn) && gpdReturn)
                        {
                            pendingCount++;
                        }

                        if (bool.TryParse(obj["delivery"]["Delivered"]?.ToString(), out bool delivered) && delivered)
                        {
                            deliveredCount += count;
                        }
                        else
                        {
                            deliverCount += count;
                        }
                    }
                }
            }
            return (totalCount, pendingCount, deliveredCount, deliverCount);
        }

        /// <summary>
        /// Pauses a trip. It clears the latest-snapshot flag, resets Startdate, marks the trip
        /// Paused, relinks the driver, helper and vehicle, stores a new snapshot and notifies
        /// Firebase with TripMode.Pause. It always returns null, even on success.
        /// </summary>
        public async Task<Trip_Logs> continuetrip(int tripid, string domainname)
        {
            var entity = await DBContext.Instance.Trip_Creation
                .FirstOrDefaultAsync(m => m.Tripid == tripid && m.Domainname == domainname);
            if (entity != null)
            {
                Trip_Creation_SNAP snap = null;
                // Only the newest snapshot flagged with Latest_flg 1 is cleared, and that change
                // is saved before the new snapshot is added below.
                var latestSnap = await DBContext.Instance.TripSnap
                    .Where(x => x.Tripid == entity.Tripid && x.Latest_flg == 1)
                    .OrderByDescending(x => x.Addtime)
                    .FirstOrDefaultAsync();

                if (latestSnap != null)
                {
                    latestSnap.Latest_flg = 0;
                    DBContext.Instance.TripSnap.Update(latestSnap);
                    await DBContext.Instance.SaveChangesAsync(); 
                }

                // Startdate is set to the default value of its type.
                entity.Startdate = default;
                entity.DataState = DataLayer.Enums.DataState.Paused;
                DBContext.Instance.Trip_Creation.Update(entity);
                await DBContext.Instance.SaveChangesAsync();

                // These links repeat the ones made at creation, so the driver, helper and vehicle
                // point at this trip again.
                if (entity.Tripid != 0 && entity.Tripid!=null)
                {
                    var drivercheck = await DBContext.Instance.DriverAccount
                        .FirstOrDefaultAsync(x => x.Driverid == entity.Driverid);
                    if (drivercheck != null)
                    {
                        drivercheck.Tripid = entity.Tripid;
                        DBContext.Instance.DriverAccount.Update(drivercheck);
                    }
                    var helperCheck = await DBContext.Instance.DriverAccount
                        .FirstOrDefaultAsync(x => x.Driverid == entity.HelperId);
                    if (helperCheck != null)
                    {
                        helperCheck.Tripid_helper = entity.Tripid;
                        DBContext.Instance.DriverAccount.Update(helperCheck);
                    }
                
                    var vehicleCheck = await DBContext.Instance.Vehicle
                        .FirstOrDefaultAsync(x => x.Vehicleid == entity.Vehicleid);
                    if (vehicleCheck != null)
                    {
                        vehicleCheck.Tripid = entity.Tripid;
                        DBContext.Instance.Vehicle.Update(vehicleCheck);
                    }
                }

             
                // The new snapshot is built after the pause fields are saved, so it records the
                // paused state.
                snap = TripMapper.ConvertToPlanSnapShot(entity);
                await DBContext.Instance.TripSnap.AddAsync(snap);
                await DBContext.Instance.SaveChangesAsync();




                if(!string.IsNullOrEmpty(domainname) && Customerinfo.GetCusinfo(domainname))
                {
					var driverphone = await DBContext.Instance.DriverAccount.FirstOrDefaultAsync(m => m.Driverid == entity.Driverid);
					var branch = driverphone == null ? null : await DBContext.Instance.BranchMaster.Where(x => x.Id == driverphone.Branch).Select(x => x.Code).FirstOrDefaultAsync();

					var fieldmap = new Dictionary<string, object>();
					fieldmap.Add(FirebaseTable.Db_Notify.ToString(), FirebaseTable.Trip_Pause.ToString());

					if (branch != null)
					{
						long ticks = DateTime.Now.Ticks;
						var db_Live = new Db_Live
						{
							ID = ticks,
							lastupdatedtime = FirebaseTable.Trip_Pause.ToString(),
							Tripid = entity.Tripid.ToString(),
							Drivername = driverphone?.Drivername ?? "N/A",
							Drivernumber = driverphone?.Phoneno ?? "N/A",
							Location = driverphone?.DriverLoginLocation,
							LocLink = null,
							Vehno = null,
							Title = "Trip",
							TripStatus = TripMode.Pause.ToString(),
							Profile = driverphone?.Image,
							Latitude = null,
							Longitude = null,
							River_Latitude = driverphone?.DriverLoginLat ?? 0,
							River_Longitude = driverphone?.DriverLoginLon ?? 0
						};

						await Firebase_services.Db_connection(db_Live,domainname, TripMode.Pause.ToString(), fieldmap, branch);
					}


				}
                
                
            }
            return null;
        }
    }
}
