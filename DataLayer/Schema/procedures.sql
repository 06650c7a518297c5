-- Stored procedures that the business layer calls in T-SQL ("EXEC [dbo].[SP_GetTruck] @Search=...",
-- "EXEC SP_Trip_CountAssignedAndUnassignedStatus", ...), as PostgreSQL set-returning functions.
-- The SQL Server stand-in (stubs/SqlServer) turns each call into "SELECT * FROM name(args)" with the
-- arguments in the order written, so each function takes them in that order. Column names and
-- order are those the readers use: the properties of the keyless result types for FromSqlRaw,
-- and the ordinals for the commands read by position. Tables and columns are EF's (quoted).
-- Run after the schema is created from the contexts; every function is CREATE OR REPLACE.

-- Own-driver trips of a user for the mobile app (Getall_Mobile). A trip of this product has no
-- job, customer or helper, so those columns are empty and the delivery counts are 0.
CREATE OR REPLACE FUNCTION sp_tripsmobile(p_user_id integer)
RETURNS TABLE (
    "Tripid" integer, "Trip_No" text, "Jobid" integer, "Customername" text, "Customercode" text,
    "Saleordernos" text, "Deliverynotes" text, "Vehicleid" integer, "Name" text, "Vehiclecode" text,
    "Vehicleno" text, "Makename" text, "Modelname" text, "Lastkmtravelled" text, "Lastfueltank" text,
    "Driverid" integer, "Drivername" text, "Driverphno" text, "Startdate" timestamp,
    "HelperId" integer, "HelperDriverName" text, "HelperDriverPhno" text, "Lastservicedate" timestamp,
    "Startloccoordinates" text, "Startlocation" text, "Dropcoordinates" text, "Droplocation" text,
    "Traveldate" timestamp, "Image" text, "Helperimage" text,
    "TotalCount" integer, "Pendingcount" integer, "DeliverCount" integer, "DeliveredCount" integer,
    "CurrentTrip" text, "TripSchedule" text)
LANGUAGE sql STABLE AS $$
    SELECT t."Id", t."Trip_No", NULL::integer, NULL::text, NULL::text,
           NULL::text, NULL::text, t."Vehicleid", v."Vehicle_Type", NULL::text,
           v."Vehicle_No", v."Make", v."Model", NULL::text, NULL::text,
           t."Driverid", u."name", u."PhoneNumber", t."Startdate",
           NULL::integer, NULL::text, NULL::text, NULL::timestamp,
           t."Startloccoordinates", t."Startlocation", NULL::text, t."Droplocation",
           t."Traveldate", NULL::text, NULL::text,
           0, 0, 0, 0,
           t."TripStatus",
           CASE t."TripStatus" WHEN 'Pending' THEN 'Scheduled Trip'
                               WHEN 'Ended' THEN 'Completed Trip'
                               ELSE 'Current Trip' END
    FROM "Trip_Master" t
    LEFT JOIN "Vehicle_Creation" v ON v."Id" = t."Vehicleid"
    LEFT JOIN "CaraiUser_Creation" u ON u."Id" = t."Driverid"
    WHERE t."Driverid" = $1
    ORDER BY t."Id" DESC
$$;

-- Number of own-driver trips of a user (first column read as the count).
CREATE OR REPLACE FUNCTION sp_tripsmobile_count(p_user_id integer)
RETURNS TABLE ("Count" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*)::integer FROM "Trip_Master" t WHERE t."Driverid" = $1
$$;

-- Driver dashboard (TripDriverResponseDto): whether the driver has a trip under way, and the
-- driver's trips as a JSON list of {"Id", "TripStatus"}. No row for an unknown driver.
CREATE OR REPLACE FUNCTION sp_driverdashbaord(p_driver_id integer)
RETURNS TABLE ("Istrip_start" integer, "Summary" text)
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN EXISTS (SELECT 1 FROM "Trip_Master" t
                             WHERE t."Driverid" = $1 AND t."TripStatus" = 'Started') THEN 1 ELSE 0 END,
           COALESCE((SELECT json_agg(json_build_object('Id', t."Id", 'TripStatus', t."TripStatus") ORDER BY t."Id")
                     FROM "Trip_Master" t WHERE t."Driverid" = $1)::text, '[]')
    FROM "CaraiUser_Creation" u
    WHERE u."Id" = $1
$$;

-- A user's own vehicle (Vehicle_All), only when it belongs to that user.
CREATE OR REPLACE FUNCTION sp_service_view_getvehicle(p_vc_id integer, p_user_id integer)
RETURNS TABLE ("Id" integer, "User_Id" integer, "Vehicle_No" text, "Vehicle_Type" text,
               "Make" text, "Model" text, "Ownername" text)
LANGUAGE sql STABLE AS $$
    SELECT v."Id", v."User_Id", v."Vehicle_No", v."Vehicle_Type", v."Make", v."Model", u."name"
    FROM "Vehicle_CreationCarai" v
    LEFT JOIN "CaraiUser_Creation" u ON u."Id" = v."User_Id"
    WHERE v."Id" = $1 AND v."User_Id" = $2
$$;

-- A user with the counts of the own-driver trips they drive (CaraiUserServiceDetails).
CREATE OR REPLACE FUNCTION sp_get_driverviewdetails(p_user_ids integer)
RETURNS TABLE ("Id" integer, "name" text, "Email" text, "PhoneNumber" text, "Role" text,
               "TotalTrips" integer, "PendingTrips" integer, "StartedTrips" integer, "EndedTrips" integer)
LANGUAGE sql STABLE AS $$
    SELECT u."Id", u."name", u."Email", u."PhoneNumber", u."Role",
           count(t."Id")::integer,
           count(t."Id") FILTER (WHERE t."TripStatus" = 'Pending')::integer,
           count(t."Id") FILTER (WHERE t."TripStatus" = 'Started')::integer,
           count(t."Id") FILTER (WHERE t."TripStatus" = 'Ended')::integer
    FROM "CaraiUser_Creation" u
    LEFT JOIN "Trip_Master" t ON t."Driverid" = u."Id"
    WHERE u."Id" = $1
    GROUP BY u."Id", u."name", u."Email", u."PhoneNumber", u."Role"
$$;

-- One page of trucks (Get_Vehicle), newest first. An empty search matches every truck; otherwise
-- number, type, make or model contains it (case-insensitive). Pages start at 1.
CREATE OR REPLACE FUNCTION sp_gettruck(p_search text, p_page integer, p_page_size integer)
RETURNS TABLE ("Id" integer, "Vehicle_No" text, "Vehicle_Type" text, "Make" text, "Model" text, "Status" boolean)
LANGUAGE sql STABLE AS $$
    SELECT v."Id", v."Vehicle_No", v."Vehicle_Type", v."Make", v."Model", v."Status"
    FROM "Vehicle_Creation" v
    WHERE COALESCE($1, '') = ''
       OR strpos(lower(concat_ws(' ', v."Vehicle_No", v."Vehicle_Type", v."Make", v."Model")), lower($1)) > 0
    ORDER BY v."Id" DESC
    LIMIT GREATEST($3, 0) OFFSET (GREATEST($2, 1) - 1) * GREATEST($3, 0)
$$;

-- The vehicle types in use (GetVehicle_type).
CREATE OR REPLACE FUNCTION get_vehicle_type()
RETURNS TABLE ("Vehicle_Type" text)
LANGUAGE sql STABLE AS $$
    SELECT DISTINCT v."Vehicle_Type" FROM "Vehicle_Creation" v
    WHERE v."Vehicle_Type" IS NOT NULL AND v."Vehicle_Type" <> ''
    ORDER BY 1
$$;

-- Active trucks for trip assignment (Get_VehicleAll / Get_Vehicletrip), each with the newest
-- unfinished trip (Pending or Started) it is on, if any.
CREATE OR REPLACE FUNCTION sp_getvehicleall()
RETURNS TABLE ("Id" integer, "Vehicle_No" text, "Vehicle_Type" text, "Make" text, "Model" text,
               "Tripid" integer, "Trip_No" text)
LANGUAGE sql STABLE AS $$
    SELECT v."Id", v."Vehicle_No", v."Vehicle_Type", v."Make", v."Model", t."Id", t."Trip_No"
    FROM "Vehicle_Creation" v
    LEFT JOIN LATERAL (
        SELECT tm."Id", tm."Trip_No" FROM "Trip_Master" tm
        WHERE tm."Vehicleid" = v."Id" AND tm."TripStatus" IN ('Pending', 'Started')
        ORDER BY tm."Id" DESC LIMIT 1) t ON true
    WHERE v."Status" IS DISTINCT FROM false
    ORDER BY v."Id" DESC
$$;

-- Trips with a truck assigned and without one (read by ordinal: assigned, unassigned).
CREATE OR REPLACE FUNCTION sp_trip_countassignedandunassignedstatus()
RETURNS TABLE ("AssignedCount" integer, "UnassignedCount" integer)
LANGUAGE sql STABLE AS $$
    SELECT count(*) FILTER (WHERE t."Vehicleid" IS NOT NULL)::integer,
           count(*) FILTER (WHERE t."Vehicleid" IS NULL)::integer
    FROM "Trip_Master" t
$$;

-- Dashboard counts, read by ordinal in this order: trucks, trips, pending, completed (ended),
-- with a truck, without a truck, cancelled, trips that have a driver.
CREATE OR REPLACE FUNCTION dashboardcountassignedandunassignedstatus()
RETURNS TABLE ("VehicleCount" integer, "TotalTrips" integer, "PendingTrips" integer,
               "CompletedTrips" integer, "AssignedTrip" integer, "UnassignedTrip" integer,
               "CancelledTrip" integer, "TotalTripsForDriver" integer)
LANGUAGE sql STABLE AS $$
    SELECT (SELECT count(*) FROM "Vehicle_Creation")::integer,
           count(*)::integer,
           count(*) FILTER (WHERE t."TripStatus" = 'Pending')::integer,
           count(*) FILTER (WHERE t."TripStatus" = 'Ended')::integer,
           count(*) FILTER (WHERE t."Vehicleid" IS NOT NULL)::integer,
           count(*) FILTER (WHERE t."Vehicleid" IS NULL)::integer,
           count(*) FILTER (WHERE t."TripStatus" = 'Cancelled')::integer,
           count(*) FILTER (WHERE t."Driverid" IS NOT NULL)::integer
    FROM "Trip_Master" t
$$;
