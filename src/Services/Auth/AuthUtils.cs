/*
 * Provides the authentication helpers: password checking against a stored salted HMAC-SHA512
 * value, JWT issuance for four kinds of principal, and a numeric one-time code. Every
 * GenerateJwtToken overload builds a claim set and places it in a SecurityTokenDescriptor. The
 * descriptor has no audience, a lifetime of ten months from the current UTC time, and an
 * HMAC-SHA256 signature over the ASCII bytes of ApiConstant.SecretKey. JwtSecurityTokenHandler
 * then serializes the token. AuthenticationMiddleware validates tokens with the same key bytes, so
 * the key and its encoding must change together in both places.
 */
using DataLayer.Models.ApiSettings;
using DataLayer.Models.Child.User;
using DataLayer.Models.Master.Company;
using DataLayer.Models.Master.Course_Admin;
using DataLayer.Models.Master.Inspection_Driver;
using DataLayer.Models.Master.Super_admin;
using DataLayer.Models.Master.User_Master;

using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using System.Collections.Generic;
using System.Text;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Net.Mail;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace BusinessRepository.Services.Auth
{
    public partial class AuthUtils 
    {
        /// <summary>
        /// Recomputes the HMAC of the password using the second element from DecodeHash as the key,
        /// then compares the result with the first element. A different password, salt or hash
        /// length gives false.
        /// </summary>
        public bool VerifyPassword(string inputPassword, string storedPasswordHash)
        {
            var (storedHash, storedSalt) = DecodeHash(storedPasswordHash);

            using (var hmac = new System.Security.Cryptography.HMACSHA512(storedSalt))
            {
                // The input is encoded as UTF-8, so the stored hash must have been built from
                // UTF-8 bytes as well, or a correct password will not match.
                var computedHash = hmac.ComputeHash(Encoding.UTF8.GetBytes(inputPassword));
                // Compare the byte arrays directly
                return computedHash.SequenceEqual(storedHash);
            }
        }

        /// <summary>
        /// Super-admin token: the id goes in ClaimTypes.NameIdentifier, which
        /// JwtSecurityTokenHandler writes under the short name nameid, the claim
        /// AuthenticationMiddleware reads. isFromSuperAdmin is "true" only in this overload.
        /// </summary>
        public string GenerateJwtToken(superadmins user)
        {

            var claims = new List<Claim>();
            claims.Add(new Claim(ClaimTypes.NameIdentifier, user.super_admin_id.ToString()));
            claims.Add(new Claim(ClaimTypes.Name, user.name));
            claims.Add(new Claim(ClaimTypes.Role, user.role));
            claims.Add(new Claim("companyId", ""));
            claims.Add(new Claim("isFromSuperAdmin", "true"));
            claims.Add(new Claim("ResumeSuperAdmin", ""));
            claims.Add(new Claim("CompanyResume", ""));
            claims.Add(new Claim("ResumeSuperAdmincName", ""));


            var tokenHandler = new JwtSecurityTokenHandler();
            var key = Encoding.ASCII.GetBytes(ApiConstant.SecretKey);

            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Audience = null,
                Subject = new ClaimsIdentity(claims.ToArray()),

                Expires = DateTime.UtcNow.AddMonths(10),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256Signature)
            };

            var token = tokenHandler.CreateToken(tokenDescriptor);
            return tokenHandler.WriteToken(token);
        }

        /// <summary>
        /// Course-admin token: the name goes in sub and the id in a custom courseadmin_id claim.
        /// There is no NameIdentifier claim, so the middleware finds no nameid in this token.
        /// </summary>
        public string GenerateJwtToken(Courseadmin courseadmin)
        {
            // Create an array of claims
            var claims = new[]
            {
        new Claim(JwtRegisteredClaimNames.Sub, courseadmin.name),
        new Claim("courseadmin_id", courseadmin.Courseadmin_id.ToString()),
        new Claim("company_Id", "0"),
        new Claim("isFromSuperAdmin", "false"),
        new Claim(ClaimTypes.Role, courseadmin.Role),
        new Claim("ResumeSuperAdmin", ""),
        new Claim("CompanyResume", ""),
        new Claim("ResumeSuperAdmincName", "")
    };

            var tokenHandler = new JwtSecurityTokenHandler();
            var key = Encoding.ASCII.GetBytes(ApiConstant.SecretKey);

            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Audience = null,
                Subject = new ClaimsIdentity(claims),
                Expires = DateTime.UtcNow.AddMonths(10),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256Signature)
            };

            var token = tokenHandler.CreateToken(tokenDescriptor);
            return tokenHandler.WriteToken(token);
        }


        /// <summary>
        /// The id travels as cesc_id here. The company claim key is spelled Company_Id, unlike
        /// company_Id in the course-admin and user tokens, so code reading claims must use the
        /// exact spelling for each token kind.
        /// </summary>
        public string GenerateJwtToken(CaraiUser_Creation caraiUser_Creation)
        {
            // Create an array of claims
            Claim[] claims = new Claim[]
            {
        new Claim(JwtRegisteredClaimNames.Sub, caraiUser_Creation.name),
        new Claim("cesc_id", caraiUser_Creation.Cesc_id.ToString()),
        new Claim("isFromSuperAdmin", "false"),
        new Claim("Company_Id", "0"),
        new Claim(ClaimTypes.Role, caraiUser_Creation.Role),
        new Claim("ResumeSuperAdmin", ""),
        new Claim("CompanyResume", ""),
        new Claim("ResumeSuperAdmincName", "")
            };

            var tokenHandler = new JwtSecurityTokenHandler();
            var key = Encoding.ASCII.GetBytes(ApiConstant.SecretKey);

            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Audience = null,
                Subject = new ClaimsIdentity(claims),
                Expires = DateTime.UtcNow.AddMonths(10),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256Signature)
            };

            var token = tokenHandler.CreateToken(tokenDescriptor);
            return tokenHandler.WriteToken(token);
        }


        /// <summary>
        /// Company-user token: user_id and company_Id come from the user, domain_name from the
        /// company record, and CompanyResume from ApiConstant.CompanyResume. company must not be
        /// null. A fresh GUID in jti makes each issued token distinct, even for the same user.
        /// </summary>
        public string GenerateJwtToken(User_Creation user, company company)
        {
            var authClaims = new List<Claim>
            {
                new Claim(JwtRegisteredClaimNames.Sub, user.name),
                new Claim("user_id", user.id.ToString()),
                new Claim("company_Id", user.company_Id.ToString()),
                new Claim(JwtRegisteredClaimNames.Jti, Guid.NewGuid().ToString()),
                new Claim("isFromSuperAdmin", "false"),
                new Claim("domain_name",  company.domain_name),
                new Claim(ClaimTypes.Role, user.Role),
                new Claim("ResumeSuperAdmin", ""),
                new Claim("CompanyResume", ApiConstant.CompanyResume),
                new Claim("ResumeSuperAdmincName", "")
            };

            var tokenHandler = new JwtSecurityTokenHandler();
            var key = Encoding.ASCII.GetBytes(ApiConstant.SecretKey);

            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Audience = null,
                 Subject = new ClaimsIdentity(authClaims),

                Expires = DateTime.UtcNow.AddMonths(10),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256Signature)
            };

            var token = tokenHandler.CreateToken(tokenDescriptor);
            return tokenHandler.WriteToken(token);
        }


        /// <summary>
        /// Builds the code from six cryptographically random bytes, each reduced modulo 10 to one
        /// digit. The result is a string, so leading zeros are kept. For example, bytes 7, 200, 13,
        /// 90, 255, 64 give the digits 7, 0, 3, 0, 5, 4 and the code 703054.
        /// </summary>
        public string GenerateOtp()
        {
            // Changing otpLength changes both the number of random bytes drawn and the number of
            // digits, since each byte gives one digit.
            int otpLength = 6; // You can adjust the length as needed

            // Create a byte array to store cryptographically secure random bytes
            byte[] randomBytes = new byte[otpLength];

            // Use RNGCryptoServiceProvider to generate cryptographically secure random bytes
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }

            // Convert the random bytes to a numeric OTP
            StringBuilder otpBuilder = new StringBuilder();
            foreach (byte randomByte in randomBytes)
            {
                // Convert the byte to an integer between 0 and 9
                int digit = randomByte % 10;

                // Append the digit to the OTP
                otpBuilder.Append(digit);
            }

            return otpBuilder.ToString();
        }
    }
}
