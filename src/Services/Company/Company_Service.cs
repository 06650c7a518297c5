/*
 * Serves company records to the admin side through Entity Framework Core. Each method opens its
 * own DataContext, so no state is held between calls. Companies are soft-deleted by setting
 * IsDeleted, and most reads and updates skip rows where it is true; GetByCompanyIdNormal and the
 * delete lookup do not. The paged list builds one IQueryable step by step (search, status filter,
 * count, sort, page, projection), and SQL runs only at CountAsync and ToListAsync. The two count
 * methods supply dashboard totals and share the same non-deleted filter.
 */
using BusinessRepository.IServices.ICompany;
using DataLayer.Models.Master.Company;
using DataLayer.Models.Request.Company;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Company
{
    public class Company_Service : ICompany_Service
    {
        /// <summary>
        /// Returns every non-deleted company, newest CreatedAt first, with no paging or projection.
        /// </summary>
        public async Task<IEnumerable<company>> GetCompannies()
        {
            using (var _context = new DataContext())
                return await _context.Companies.Where(a=>a.IsDeleted==false).OrderByDescending(a=>a.CreatedAt).ToListAsync();
        }

        public async Task<company> GetByCompanyId(Company_Getid company_Getid)
        {
            using (var _context = new DataContext())
                return await _context.Companies.FirstOrDefaultAsync(a => a.Id == company_Getid.Id&&a.IsDeleted==false);
        }

        public async Task<company> UpdateCompanyAsync(Company_Update company_Update)
        {
            using (var _context = new DataContext())
            {
                var comp = await _context.Companies.FirstOrDefaultAsync(a => a.Id == company_Update.Id && a.IsDeleted == false);
                // A missing company and a soft-deleted one both give null, so the caller cannot
                // tell which case happened.
                if(comp == null)
                    return null;
                // Every field is overwritten from the request, null values included. The entity is
                // tracked by this context, so SaveChangesAsync writes the changes without an
                // Update call.
                comp.CompanyName = company_Update.CompanyName;
                comp.Email=company_Update.Email;
                comp.Phone=company_Update.phone;
                comp.EmailVerify = company_Update.Email_verify;
                comp.PhoneVerify = company_Update.Phone_verify;
                comp.Status=company_Update.Status;
                comp.TaxId=company_Update.Tax_ID;
                 await _context.SaveChangesAsync();
                return comp;
            }
        }

        public async Task<bool> UpdateCompanyStatus(DataLayer.Models.Request.Tutorial.Update_Status update_Status)
        {
            using (var _context = new DataContext())
            {
                var comp = await _context.Companies.FirstOrDefaultAsync(a => a.Id == update_Status.Id && a.IsDeleted == false);
                // A null Status in the request is rejected here, before the cast below, which
                // would otherwise throw.
                if (comp == null||update_Status.Status == null)
                    return false;
                comp.Status = (bool) update_Status.Status;
                await _context.SaveChangesAsync();
                return true;
            }
        }

        public async Task<bool> DeleteCompanyAsync(int id)
        {
            using (var _context = new DataContext())
            {
                // The lookup ignores IsDeleted, so an already-deleted row is still found and
                // reported as false instead of being deleted again.
                var comp = await _context.Companies.FirstOrDefaultAsync(a => a.Id == id);
                if(comp==null||comp.IsDeleted==true)
                    return false;
                comp.IsDeleted = true;
                // Update marks every column as modified, so the save rewrites the whole row, not
                // only IsDeleted.
                _context.Update(comp);
                await _context.SaveChangesAsync();
                return true;
            }
        }
        public async Task<company> GetByCompanyIdNormal(int id)
        {
            using (var _context = new DataContext())
            {
                // Unlike GetByCompanyId, this also returns soft-deleted companies.
                return await _context.Companies.FirstOrDefaultAsync(a => a.Id == id);
            }
        }
        public async Task<(List<DataLayer.Models.Response.Company.CompanyData> Users, int TotalItems)> GetCompaniesAsync(DataLayer.Models.Request.Paging.CompanyRequest queryParameters)
        {
            using (var _context = new DataContext())
            {
                var companysQuery = _context.Companies.Where(u => u.IsDeleted == false);

                // **Search** using SearchTerm if provided
                if (!string.IsNullOrWhiteSpace(queryParameters.SearchTerm))
                {
                    // The term and each column are lowercased, so this is a case-insensitive
                    // substring search over name, email, phone and tax id; null columns never
                    // match.
                    string searchTermLower = queryParameters.SearchTerm.ToLower();
                    companysQuery = companysQuery.Where(u =>
                        (u.CompanyName != null && u.CompanyName.ToLower().Contains(searchTermLower)) ||
                        (u.Email != null && u.Email.ToLower().Contains(searchTermLower)) ||
                        (u.Phone != null && u.Phone.ToLower().Contains(searchTermLower)) ||
                        (u.TaxId != null && u.TaxId.ToLower().Contains(searchTermLower))

                    );
                }
                if (!string.IsNullOrWhiteSpace(queryParameters.Status))
                {
                    // Only "active" and "inactive" filter. "inactive" matches Status false but not
                    // null, and any other value leaves every non-deleted company in.
                    switch (queryParameters.Status.ToLower())
                    {
                        case "active":
                            companysQuery = companysQuery.Where(u => u.Status == true);
                            break;
                        case "inactive":
                            companysQuery = companysQuery.Where(u => u.Status == false);
                            break;
                        default:
                            break;
                    }
                   
                }
                
                // Counted after the search and status filters but before paging, so it is the
                // number of matches across all pages.
                var totalItems = await companysQuery.CountAsync();
                if (queryParameters.SortBy != null && queryParameters.SortBy != String.Empty)
                {
                    // A SortBy value that matches no case applies no ordering, so the row order
                    // before Skip and Take is left to the database.
                    switch (queryParameters.SortBy.ToLower())
                    {
                        case "companyname":companysQuery = companysQuery.OrderBy(u => u.CompanyName); break;
                        case "companyname-desc":companysQuery = companysQuery.OrderByDescending(u => u.CompanyName); break;
                        case "email":companysQuery = companysQuery.OrderByDescending(u => u.Email); break;
                        case "status":companysQuery = companysQuery.OrderByDescending(u => u.Status == true); break;
                        case "date-desc":companysQuery = companysQuery.OrderByDescending(u => u.CreatedAt); break;
                        case "date-asc":companysQuery = companysQuery.OrderBy(u => u.CreatedAt); break;
                    }
                }
                else
                {
                    companysQuery = companysQuery.OrderByDescending(u => u.CreatedAt);
                }
                // Paging needs both values to be positive. For example, Page 3 with PageSize 20
                // skips 40 rows and takes 20. Zero or negative values return every match.
                if (queryParameters.Page > 0 && queryParameters.PageSize > 0)
                {
                    companysQuery = companysQuery
                        .Skip((queryParameters.Page - 1) * queryParameters.PageSize)
                        .Take(queryParameters.PageSize);
                }

                // The projection is translated into the SELECT, so only these columns are read
                // from the table.
                var pagedcomps = await companysQuery
                    .Select(u => new DataLayer.Models.Response.Company.CompanyData
                    {
                        Id = u.Id,
                        CompanyName = u.CompanyName,
                        TaxId = u.TaxId,
                        Phone = u.Phone,
                        Email = u.Email,
                        EmailVerify = u.EmailVerify,
                        PhoneVerify = u.PhoneVerify,
                        Status = u.Status,
                        CreatedAt = u.CreatedAt,
                        DomainName = u.DomainName
                    })
                    .ToListAsync();

                return (pagedcomps, totalItems);
            }
        }
        public async Task<int> GetActiveCompanyCountAsync()
        {
            using (var _context = new DataContext())
            {
                return await _context.Companies
                    .Where(c => c.IsDeleted == false && c.Status == true)

                    .CountAsync();
            }
        }

        public async Task<(int ActiveCount, int InactiveCount)> GetActiveAndInactiveCompanyCountsAsync()
        {
            using (var _context = new DataContext())
            {
                var activeCount = await _context.Companies
                    .Where(c => c.IsDeleted == false && c.Status == true)
                    .CountAsync();

                // Inactive counts a null Status as well as false, so the two counts together equal
                // all non-deleted companies.
                var inactiveCount = await _context.Companies
                    .Where(c => c.IsDeleted == false && (c.Status == false || c.Status == null))
                    .CountAsync();

                return (activeCount, inactiveCount);
            }
        }
    }
}
