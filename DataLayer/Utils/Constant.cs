namespace Enumerable
{
    /// <summary>Names of the Identity roles that users are given (seeded by the schema).</summary>
    public static class Constant
    {
        public const string Admin = "Admin";
        public const string Driver = "Driver";
        public const string ServiceManager = "ServiceManager";
    }
}
