using DataLayer.Models.Child.Logs;
using DataLayer.Models.Child.Trip;

namespace DataLayer.Mapper.TripMapper
{
    /// <summary>Records of soft-deleted rows.</summary>
    public static class SoftDeleteMapper
    {
        /// <summary>
        /// A deleted trip's domain name carries the suffix "_{Tripid}" (so it leaves its tenant);
        /// the record keeps the tenant domain without it, as the lookup for an existing record uses.
        /// </summary>
        public static SoftDeleteRepo Convert_Trip(Trip_Creation trip)
        {
            var domain = trip.Domainname;
            var suffix = "_" + trip.Tripid;
            if (domain != null && domain.EndsWith(suffix))
                domain = domain.Substring(0, domain.Length - suffix.Length);
            return new SoftDeleteRepo
            {
                Domainname = domain,
                Tripid = trip.Tripid,
                Trip_No = trip.Trip_No,
                Deletedon = DateTime.Now
            };
        }
    }
}
