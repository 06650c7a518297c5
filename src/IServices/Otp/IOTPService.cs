/*
 * Declares OTP generation and validation, both keyed by int user id.
 */
namespace BusinessRepository.IServices.Otp
{
    public interface IOTPService
    {
        Task<string> GenerateOTPAsync(int userId);
        Task<bool> ValidateOTPAsync(int userId, string otp);
    }
}
