namespace BusinessRepository.Services.Auth
{
    public partial class AuthUtils
    {
        /// <summary>
        /// A stored password hash is Base64 of the 64-byte HMACSHA512 hash followed by the salt (the HMAC key).
        /// </summary>
        private static (byte[] hash, byte[] salt) DecodeHash(string storedPasswordHash)
        {
            var bytes = Convert.FromBase64String(storedPasswordHash);
            var hash = bytes.Take(64).ToArray();
            var salt = bytes.Skip(64).ToArray();
            return (hash, salt);
        }
    }
}
