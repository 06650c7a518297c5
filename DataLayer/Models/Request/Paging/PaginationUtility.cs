using Microsoft.EntityFrameworkCore;

namespace DataLayer.Models.Request.Paging
{
    public static class PaginationUtility<T>
    {
        /// <summary>One page (numbered from 1) of the query, and the count of all its rows.</summary>
        public static async Task<(List<T> items, int totalCount)> GetPagedAsync(IQueryable<T> query, int pageNumber, int pageSize)
        {
            var totalCount = await query.CountAsync();
            var items = await query.Skip((pageNumber - 1) * pageSize).Take(pageSize).ToListAsync();
            return (items, totalCount);
        }
    }
}
