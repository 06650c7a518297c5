/*
 * Runs for each request. When an Authorization header is present, its value, with any "Bearer "
 * prefix removed, is validated against the shared symmetric key, with issuer and audience checks
 * off. A token that fails validation does not end the request, which continues down the pipeline.
 * For a valid token, the nameid claim is used as a company id, and a company with status 2 gets a
 * 401 with a plain-text message, ending the request there.
 */
using BusinessRepository.IServices.ICompany;
using DataLayer.Models.ApiSettings;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Auth
{
    public class AuthenticationMiddleware
    {
        private readonly RequestDelegate _next;
        public AuthenticationMiddleware(RequestDelegate next) => _next = next;

        /// <summary>
        /// ICompany_Service is taken as an InvokeAsync parameter rather than in the constructor,
        /// because the middleware instance is built once while scoped services are resolved per
        /// request.
        /// </summary>
        public async Task InvokeAsync(HttpContext context, ICompany_Service companyService)
        {
            if (context.Request.Headers.TryGetValue("Authorization", out var token))
            {
                var handler = new JwtSecurityTokenHandler();
                var validationParameters = new TokenValidationParameters
                {
                    ValidateIssuerSigningKey = true,
                    IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(ApiConstant.SecretKey)),
                    ValidateIssuer = false,
                    ValidateAudience = false
                };

                JwtSecurityToken jwtToken;
                try
                {
                    handler.ValidateToken(token.ToString().Replace("Bearer ", ""), validationParameters, out var validatedToken);
                    jwtToken = validatedToken as JwtSecurityToken;
                }
                catch (Exception e) when (e is SecurityTokenException or ArgumentException)
                {
                    jwtToken = null;
                }

                if (jwtToken == null)
                {
                    await _next(context);
                    return;
                }

                // Convert.ToInt32 of a null string returns 0, so a token without nameid, which is
                // every AuthUtils token except the super-admin one, leads to a lookup of company
                // id 0.
                var id = Convert.ToInt32(jwtToken.Claims.FirstOrDefault(c => c.Type == "nameid")?.Value);

                var company = await companyService.GetByCompanyIdNormal(id);

                if (company != null )
                {
                    if (company.status == 2)
                    {
                        context.Response.StatusCode = 401;
                        await context.Response.WriteAsync("Account Disabled, Contact Admin...");
                        return;
                    }
                }
            }

            await _next(context);
        }

    }
}
