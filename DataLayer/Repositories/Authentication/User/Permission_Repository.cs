/*
 * Checks and removes a user's rows in tbl_userrolepermission for one organization, opening a fresh
 * UserDbContext on each call.
 */
using DataLayer.Context;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.Repositories.Authentication.User
{
    /// <summary>The role permissions a user holds within an organization.</summary>
    public class Permission_Repository
    {
        public async Task<bool> RoleExitforUser(int user_id, int org_id)
        {
            using var context = new UserDbContext();
            // True if at least one row matches; more matching rows give the same result.
            return await context.tbl_userrolepermission.AnyAsync(p => p.user_id == user_id && p.org_id == org_id);
        }

        public async Task deleteuserrolepermission(int user_id, int org_id)
        {
            using var context = new UserDbContext();
            // ExecuteDeleteAsync deletes every matching row in one statement without loading them;
            // finding no match is not an error.
            await context.tbl_userrolepermission.Where(p => p.user_id == user_id && p.org_id == org_id).ExecuteDeleteAsync();
        }
    }
}
