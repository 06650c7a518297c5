namespace DataLayer.Common
{
    public static class CommonHelper
    {
        /// <summary>Upper-cases the first character, e.g. "name" to "Name"; null or empty is returned as is.</summary>
        public static string ConvertToFirstCharUpper(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return char.ToUpperInvariant(value[0]) + value.Substring(1);
        }
    }
}
