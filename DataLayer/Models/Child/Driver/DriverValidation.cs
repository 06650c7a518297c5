namespace DataLayer.Models.Child.Driver
{
    /// <summary>Who may see drivers' phone numbers in full.</summary>
    public static class DriverValidation
    {
        /// <summary>Tenant domains allowed to see full numbers; set at start-up. Others see them masked.</summary>
        public static HashSet<string> FullNumberDomains { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The number as the tenant may see it: in full for a domain in FullNumberDomains, otherwise
        /// every digit but the last four replaced by '*' (so "+91 98765 43210" gives "+** ***** *3210").
        /// </summary>
        public static string NumberpermissionAccess(string number, string domainname)
        {
            if (string.IsNullOrEmpty(number)) return number;
            if (!string.IsNullOrEmpty(domainname) && FullNumberDomains.Contains(domainname)) return number;
            int digits = number.Count(char.IsDigit);
            int keep = Math.Min(4, digits);
            var chars = number.ToCharArray();
            int seen = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                if (!char.IsDigit(chars[i])) continue;
                seen++;
                if (seen <= digits - keep) chars[i] = '*';
            }
            return new string(chars);
        }
    }
}
