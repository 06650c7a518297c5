/*
 * Product operations: image upload, create, update, status change, delete with the deleting user's
 * id, paged and full listings, and lookup by product and course admin.
 */
using DataLayer.Models.Master.Product_;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Product_Details;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Response.Product_Res;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.IProduct
{
    public interface IProduct_Service
    {
        /// <summary>
        /// When Api reads a form body, a file field named uploadedFiles is passed to this parameter
        /// unchanged.
        /// </summary>
        Task<string> UploadImages(IFormFile uploadedFiles);

        Task<Product_Creation> CreateProduct(Product_Create product_Create);

        Task<Product_Creation> UpdateProduct(Update_Product product_Update);

        Task<bool> UpdateProductStatus(Update_Status update_Status);

        Task<bool> Deleteproduct(int id, int deleted_by);

        /// <summary>
        /// When called through Api, this tuple is returned as an object with categories and
        /// totalCount keys.
        /// </summary>
        Task<(List<Product_paging> categories, int totalCount)> GetProductsAsync(Product_pagiingReqeust queryParameters);

        Task<object> GetProductById(int prod_id, int courseadmin_id);

        Task<List<Product_Catagory>> GetAllProductAsync();
    }
}
