/*
 * Stores product images on disk and manages product rows: create, update, status changes, soft
 * delete, paged search and lookups. Each method opens its own database context. Deleteproduct sets
 * status to EStatusFlags.Delete, and the list queries keep only rows whose status is below that
 * value. Deleted products therefore drop out of GetProductsAsync and GetAllProductAsync, while the
 * FindAsync lookups still return them.
 */
using BusinessRepository.IServices.IProduct;
using DataLayer.Common;
using DataLayer.Models;
using DataLayer.Models.Master.Course_admin;
using DataLayer.Models.Master.Product_;
using DataLayer.Models.Master.Tutorial;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Product_Details;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Response.Product_Res;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Product
{
    public class Product_Service : IProduct_Service
    {
        /// <summary>
        /// Saves the upload under Product/images in the current working directory, creating the
        /// folder if needed. The file is named with a new GUID plus the original extension, so
        /// uploads that share a file name do not clash. It returns the relative path with forward
        /// slashes rather than the full disk path; for example, photo.PNG becomes
        /// Product/images/&lt;guid&gt;.PNG.
        /// </summary>
        public async Task<string> UploadImages(IFormFile uploadedFiles)
        {
            try
            {

                string filePath = "Error Uploading";
                string physicalPath = "Product/images";
                string path = Path.Combine(Directory.GetCurrentDirectory(), physicalPath);

                bool exists = Directory.Exists(path);

                if (!exists)
                    Directory.CreateDirectory(path);
                var fileNamenew = Guid.NewGuid() + Path.GetExtension(uploadedFiles.FileName);
                    filePath = Path.Combine(path, fileNamenew);
                    fileNamenew = Path.Combine(physicalPath, fileNamenew);
                    fileNamenew = fileNamenew.Replace("\\", "/");
                    // FileMode.Create overwrites any existing file with that name, and the stream
                    // is closed before the path is returned.
                    using (var stream = new FileStream(filePath, FileMode.Create))
                    {
                        await uploadedFiles.CopyToAsync(stream);
                    }
                
                return filePath = fileNamenew;
            }
            catch (Exception e) { throw e; }
           
        }

        /// <summary>
        /// Copies name, category, description and review_status into a new row; status and the
        /// created fields are left to their defaults.
        /// </summary>
        public async Task<Product_Creation> CreateProduct(Product_Create product_Create)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();
                Product_Creation product = new Product_Creation()
                {
                    prod_name = product_Create.prod_name,
                    category = product_Create.category,
                    prod_description = product_Create.prod_description,
                    review_status = product_Create.review_status

                };
                context.Add(product);
                await context.SaveChangesAsync();
                return product;
            } catch (Exception e) { throw e; }
                
                
        }

        /// <summary>
        /// Returns null for an unknown Product_Id. Only name, description and category are
        /// overwritten; review_status and status keep their stored values.
        /// </summary>
        public async Task<Product_Creation> UpdateProduct(Update_Product product_Update)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();
                var update_product = await context.Product_Creation.FindAsync(product_Update.Product_Id);
                if (update_product == null) return null;
                update_product.prod_name = product_Update.prod_name;
                update_product.prod_description = product_Update.prod_description;
                update_product.category = product_Update.category;
                context.Update(update_product);
                await context.SaveChangesAsync();
                return update_product;
            } catch (Exception e) { throw e; }
                
        }

        /// <summary>
        /// Writes the given status to the product whose key is product_id, and returns false if
        /// none exists. Unlike Deleteproduct, it records no deleter or time.
        /// </summary>
        public async Task<bool> UpdateProductStatus(Update_Status update_Status)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();
                Product_Creation product = await context.Product_Creation.FindAsync(update_Status.product_id);
                if (product == null) return false;
                product.status = update_Status.status;
                context.Update(product);
                await context.SaveChangesAsync();
                return true;
            }
            catch (Exception ex) { throw ex; }
           
        }
        /// <summary>
        /// Soft delete: stores the caller's deleted_by and a PST timestamp from
        /// TimeHelper.GetPstTime() along with the Delete status.
        /// </summary>
        public async Task<bool> Deleteproduct(int id, int deleted_by)
        {
            try
            {
               
                using var context = new NORVATIAOnlineLearningContext();

                var product = await context.Product_Creation.FindAsync(id);
                if (product == null) return false;
                product.status = (int)EStatusFlags.Delete;
                product.deleted_by = deleted_by;

                product.deleted_date_time = TimeHelper.GetPstTime();
                context.Update(product);
                await context.SaveChangesAsync();
                return true;
            }
            catch (Exception ex) { throw ex; }
           
        }

        /// <summary>
        /// Builds one IQueryable, narrows it by each filter that has a value, counts it, orders it
        /// and then takes one page, so the work runs in the database. totalCount is taken after
        /// filtering but before paging, so it gives the size of the whole filtered result.
        /// </summary>
        public async Task<(List<Product_paging> categories, int totalCount)> GetProductsAsync(Product_pagiingReqeust queryParameters)
        {
            try
            {
                using var dbContext = new NORVATIAOnlineLearningContext();
                List<Product_paging>? result;
                int count;
                var categories = from category in dbContext.Product_Creation where category.status < (int)EStatusFlags.Delete select new Product_paging
                {
                    prod_name = category.prod_name,
                    prod_description = category.prod_description,

                    id = category.id,
                    created_by = category.created_by,
                    category = category.category,
                    createdDate = category.created_date_time,
                    status = category.status,
                };

                if (!string.IsNullOrEmpty(queryParameters.SearchBy))
                {
                    // The caller's SearchBy is lowercased in place, and name and description are
                    // lowercased in the query, so the match ignores case.
                    queryParameters.SearchBy = queryParameters.SearchBy.ToLower();
                    categories = categories.Where(x => x.prod_name.ToLower().Contains(queryParameters.SearchBy) || x.prod_description.ToLower().Contains(queryParameters.SearchBy));
                }
                // A zero or negative created_by, category or status means no filter on that field.
                if (queryParameters.created_by > 0)
                {
                    categories = categories.Where(x => x.created_by == queryParameters.created_by);
                }
                if (queryParameters.category > 0)
                {
                    categories = categories.Where(x => x.category == queryParameters.category || queryParameters.category == 0);
                }
                if (queryParameters.status>0)
                {
                    categories = categories.Where(x => x.status == queryParameters.status || queryParameters.status ==0);
                }
                var totalCount = await categories.CountAsync();

                if (!string.IsNullOrWhiteSpace(queryParameters.sort))
                {
                    // sort takes the form field or field:direction. The field is matched to a
                    // Product_paging property ignoring case. Only the direction asc sorts
                    // ascending; anything else, including no direction, sorts descending. For
                    // example, "prod_name:ASC" sorts by prod_name ascending. An unknown field name
                    // leaves the query unordered, because the id default applies only when sort is
                    // empty.
                    string[] sort = queryParameters.sort.Split(':');
                    string sortBy = sort[0].ToString().Trim();
                    if (!string.IsNullOrWhiteSpace(sortBy))
                    {
                        sortBy = CommonHelper.ConvertToFirstCharUpper(sortBy);
                        PropertyInfo? prop = typeof(Product_paging).GetProperty(sortBy, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
                        if (prop != null)
                        {
                            sortBy = prop.Name;
                            if (sort.Length > 1 && sort[1].Trim().ToLower() == "asc")
                            {
                                categories = categories.OrderBy(x => EF.Property<object>(x, sortBy));
                            }
                            else
                            {
                                categories = categories.OrderByDescending(x => EF.Property<object>(x, sortBy));
                            }
                        }
                    }
                }
                else
                {
                    categories = categories.OrderByDescending(x => x.id);
                }

                // Pages are 1-based: PageNumber 3 with PageSize 10 skips 20 rows and takes the
                // next 10.
                result = await categories.Skip((queryParameters.PageNumber - 1) * queryParameters.PageSize).Take(queryParameters.PageSize).ToListAsync();

                return (result, totalCount);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Returns one of two shapes as object. When courseadmin_id is 0 it returns the product
        /// entity alone. Otherwise it returns an anonymous object holding the product and the first
        /// Courseadmin_Purchaseproductdetail row that links that course admin to this product id.
        /// Either value can be null, and the product is found by key without a deleted check.
        /// </summary>
        public async Task<object> GetProductById(int prod_id, int courseadmin_id)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();
                var product = await context.Product_Creation.FindAsync(prod_id);
                if (courseadmin_id != 0)
                {
                    var product_Check = await context.Courseadmin_Purchaseproductdetail
                        .Where(x => x.course_admin_id == courseadmin_id && x.coursesub_id == prod_id).FirstOrDefaultAsync();

                    return new { product = product, product_Check = product_Check };
                }
                return product;
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Returns every product whose status is below EStatusFlags.Delete, with no paging and in
        /// no set order.
        /// </summary>
        public async Task<List<Product_Catagory>> GetAllProductAsync()
        {
            try
            {
                using var dbContext = new NORVATIAOnlineLearningContext();
                var categories = (from category in dbContext.Product_Creation where category.status < (int)EStatusFlags.Delete
                                  select new Product_Catagory
                                  {
                                      prod_name = category.prod_name,
                                      prod_description = category.prod_description,
                                      review_status = category.review_status,
                                      status = category.status,
                                      category = category.category,
                                      id = category.id,
                                      created_by = category.created_by,
                                      createdDate = category.created_date_time,
                                  }).ToListAsync();
                // The ToListAsync task is started above and awaited here, while the context is
                // still open.
                return await categories;
            }
            catch (Exception ex) { throw ex; }
        }
    }
}
