/*
 * Issues and checks short numeric one-time codes stored per user in the database. GenerateOTPAsync
 * saves a random code with a five-minute UTC expiry and returns it. ValidateOTPAsync later looks
 * for a row with the same user and code that has not expired, and deletes it when found, so each
 * code is accepted at most once.
 */
using System;
using System.Security.Cryptography;
using BusinessRepository.IServices.Otp;
using DataLayer.Models.User;
using DataLayer.Models;
using Microsoft.EntityFrameworkCore;
using DataLayer.Common;

namespace BusinessRepository.Services.OTP
{
    public class OTPService : IOTPService
    {
        public async Task<string> GenerateOTPAsync(int userId)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();
                // GetInt32 excludes its upper bound, so codes run from 1000 to 9998 and always
                // have four digits.
                string otp = RandomNumberGenerator.GetInt32(1000, 9999).ToString(); 

                var otpVerification = new OtpVerification
                {
                    UserId = userId,
                    Otp = otp,
                    Expiration = DateTime.UtcNow.AddMinutes(5)
                };

                context.Add(otpVerification);
                await context.SaveChangesAsync();

                return otp;
            } catch (Exception e) { throw e; }
            
        }

        public async Task<bool> ValidateOTPAsync(int userId, string otp)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();
                // Generating a code removes none of the user's earlier codes, so any of them that
                // has not expired still matches here.
                var otpVerification = await context.OtpVerifications
                    .Where(o => o.UserId == userId && o.Otp == otp && o.Expiration > DateTime.UtcNow)
                    .FirstOrDefaultAsync();

                if (otpVerification != null)
                {
                    context.Remove(otpVerification);
                    await context.SaveChangesAsync();
                    return true;
                }

                return false;
            }catch (Exception e) { throw e; }
        }
    }
}
