/*
 * Runs a driver's inspection checklist. It reads the master template and the items and sub-items
 * of a checklist, stores media uploads and sub-item edits, reads and updates inspection records
 * and comments, and emails supervisors. Most methods pass their arguments, sometimes packed into
 * an equipment_Query or a dictionary, to inspectionRepositories or Inspection_OwnRepositories and
 * return the result unchanged. CalculateCountsFromJson is the one local computation, reading four
 * totals out of a JSON object. EmailtoServicemanager chains three lookups (the employee, then the
 * primary and secondary supervisors) before sending one message through emailService, and it
 * reports any failure as false instead of throwing.
 */
using AutoMapper;
using BusinessRepository;
using BusinessRepository.IServices.IInspection_Driver;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataLayer.IRepository;
using DataLayer.Models.Master.Inspection_Driver;
using DataLayer.Models.CheckList;
using DataLayer.Models.Equipment;
using DataLayer.Models.Email;
using DataLayer.Models.Request.Checklist;
using DataLayer.RepositoryFlow;
using Newtonsoft.Json.Linq;
using System.Data;
using Newtonsoft.Json;
using DataLayer.Models.Child.Repair;
using DataLayer.Data;
using MailKit.Search;
using MimeKit;
using DataLayer.Repository;
using System.Transactions;

namespace BusinessRepository.Services.Inspection_Driver
{
    /// <summary>
    /// Service class for managing own driver inspections.
    /// </summary>
    public partial class Inspection_OwnDriver : IInspection_OwnDriver
    {
        /// <summary>
        /// Retrieves the master inspection template.
        /// </summary>
        /// <param name="inspRefId">The inspection reference ID.</param>
        /// <returns>The master inspection template.</returns>
        public async Task<Object> Getmaster(string inspRefId)
        {
            // inspRefId is not used, because the template comes from a parameterless Get, so the
            // result does not depend on the reference id given.
            return await inspectionRepositories.Get();
        }

        /// <summary>
        /// Retrieves the items for a specific inspection and checklist.
        /// </summary>
        /// <param name="inspRefId">The inspection reference ID.</param>
        /// <param name="ckId">The checklist ID.</param>
        /// <returns>A tuple containing a list of items and the total count.</returns>
        public async Task<(List<ItemCount>, int)> GetItem(string inspRefId, int ckId)
        {
            // Only inspRefId and ckId are set on the query, and itemId and subItemId keep their
            // default values.
            var queryParam = new equipment_Query
            {
                inspRefId = inspRefId,
                ckId = ckId
            };
            return await Inspection_OwnRepositories.GetItem(queryParam);
        }

        /// <summary>
        /// Retrieves the sub-items for a specific inspection and item.
        /// </summary>
        /// <param name="inspRefId">The inspection reference ID.</param>
        /// <param name="itemid">The item ID.</param>
        /// <returns>A tuple containing a list of sub-items and the total count.</returns>
        public async Task<(List<SubItemDto>, int)> GetSubItem(string inspRefId, int itemid)
        {
            // Sub-items are keyed by inspection and item id only, and ckId is not set on this
            // query.
            var queryParam = new equipment_Query
            {
                inspRefId = inspRefId,
                itemId = itemid
            };

            return await Inspection_OwnRepositories.GetSubItem(queryParam);
        }

        /// <summary>
        /// Uploads media files.
        /// </summary>
        /// <param name="uploadedFiles">The uploaded files.</param>
        /// <param name="fileType">The file type.</param>
        /// <param name="inspRefId">The inspection reference ID.</param>
        /// <param name="CkId">The checklist ID.</param>
        /// <param name="itemId">The item ID.</param>
        /// <param name="subItemId">The sub-item ID.</param>
        /// <returns>The uploaded file details.</returns>
        public async Task<string> UploadMedia(IFormFile uploadedFiles, string fileType, string inspRefId, int CkId, int itemId, int subItemId)
        {
            // The four ids travel as boxed values under string keys, so the repository has to read
            // them back by these exact spellings, including the capital C in CkId.
            var data = new Dictionary<string, object>
            {
                { "inspRefId", inspRefId },
                { "CkId", CkId },
                { "itemId", itemId },
                { "subItemId", subItemId }
            };

            return await Inspection_OwnRepositories.UploadMedia(uploadedFiles, fileType, data);
        }

        /// <summary>
        /// Updates the details of a sub-item.
        /// </summary>
        /// <param name="updateDto">The updated sub-item details.</param>
        /// <returns>True if the update was successful, otherwise false.</returns>
        public async Task<bool> UpdateSubItemDetail(SubItemUpdateDtos updateDto)
        {
            // A null request returns false without reaching the repository, so no query is ever
            // built from a null object.
            if (updateDto == null)
            {
                // Handle the case where updateDto is null
                return false;
            }

            // The query copies the four identifying fields from the request, so the repository
            // receives them both inside updateDto and as this separate query.
            equipment_Query queryParam = new equipment_Query
            {
                inspRefId = updateDto.Child_InspectionRefid,
                ckId = updateDto.CkId,
                itemId = updateDto.ItemId,
                subItemId = updateDto.SubItemId
            };

            return await Inspection_OwnRepositories.UpdateSubItemDetail(updateDto, queryParam);
        }

        /// <summary>
        /// Calculates count values from JSON input.
        /// </summary>
        /// <param name="jsonString">JSON input.</param>
        /// <returns>Tuple containing totalAcceptedCounts, totalRejectCounts, totalNaCounts, and totalItemsCounts.</returns>
        public (int totalAcceptedCounts, int totalRejectCounts, int totalNaCounts, int totalItemsCounts) CalculateCountsFromJson(string jsonString)
        {
            // Parse throws on a null string or on text that is not valid JSON, and that exception
            // is not caught here.
            using var data = System.Text.Json.JsonDocument.Parse(jsonString);
            int totalAcceptedCounts = 0;
            int totalRejectCounts = 0;
            int totalNaCounts = 0;
            int totalItemsCounts = 0;

            var result = data.RootElement;
            // A root that is not an object, such as an array or a number, skips the loop and
            // yields four zeros.
            if (result.ValueKind == System.Text.Json.JsonValueKind.Object)
            {
                foreach (System.Text.Json.JsonProperty property in result.EnumerateObject())
                {
                    // Names match exactly and case-sensitively: unknown names are ignored, a
                    // missing name leaves its total at 0, and a repeated name keeps its last
                    // value. For example, {"totalAcceptedCounts":3,"totalItemsCounts":5} gives (3,
                    // 0, 0, 5).
                    switch (property.Name)
                    {
                        case "totalAcceptedCounts":
                            // GetInt32 throws if the value is not a JSON number or does not fit in
                            // an int, for example 2.5 or a quoted "3".
                            totalAcceptedCounts = property.Value.GetInt32();
                            break;
                        case "totalRejectCounts":
                            totalRejectCounts = property.Value.GetInt32();
                            break;
                        case "totalNaCounts":
                            totalNaCounts = property.Value.GetInt32();
                            break;
                        case "totalItemsCounts":
                            totalItemsCounts = property.Value.GetInt32();
                            break;
                    }
                }
            }

            return (totalAcceptedCounts, totalRejectCounts, totalNaCounts, totalItemsCounts);
        }

        /// <summary>
        /// Retrieves the inspection using the inspection reference ID.
        /// </summary>
        /// <param name="insp_id">The inspection reference ID.</param>
        /// <returns>The inspection details.</returns>
        public async Task<Inspection_Master> GetInspectionchheckId(string insp_id)
        {
            return await inspectionRepositories.GetInspectionchheckId(insp_id);
        }

        /// <summary>
        /// Updates the overall comment for an inspection.
        /// </summary>
        /// <param name="inspectionRefId">The inspection reference ID.</param>
        /// <param name="newComment">The new overall comment.</param>
        /// <returns>True if the update was successful, otherwise false.</returns>
        public async Task<bool> UpdateOverallCommentAsync(string inspectionRefId, string newComment)
        {
            // The comment text is passed through without trimming or a length check, and the bool
            // is the repository's outcome.
            return await inspectionRepositories.UpdateOverallCommentAsync(inspectionRefId, newComment);
        }

        /// <summary>
        /// Deletes a media file and logs the action.
        /// </summary>
        /// <param name="delete_Image">The details of the image to be deleted.</param>
        /// <returns>True if the deletion was successful, otherwise false.</returns>
        public async Task<bool> DeleteMediaFile(Delete_Image delete_Image)
        {
            return await Inspection_OwnRepositories.DeleteMediaFile(delete_Image);
        }

        /// <summary>
        /// Retrieves the inspection using the inspection reference ID and status.
        /// </summary>
        /// <param name="inspection_Start">The inspection status details.</param>
        /// <returns>The inspection details.</returns>
        public async Task<Inspection_Master> GetInspectionstatus(Inspection_Start inspection_Start)
        {
            return await inspectionRepositories.GetInspectionstatus(inspection_Start);
        }

        /// <summary>
        /// Sends an email to the service manager.
        /// </summary>
        /// <param name="inspectionRefId">The inspection reference ID.</param>
        /// <returns>True if the email was sent successfully, otherwise false.</returns>
        public async Task<bool> EmailtoServicemanager(string inspectionRefId)
        {
            // Every failure below ends in the catch and returns false, whether it is a thrown
            // InvalidOperationException or an error from a lookup or from the send call.
            try
            {
                var query = new equipment_Query
                {
                    inspRefId = inspectionRefId
                };

                // The employee is found through the inspection reference id, and its two
                // supervisor fields are then used as user names to look up each supervisor's
                // email.
                var emailsendemployee = await equipmentNotifier.GetEmployee(query);

                if (emailsendemployee == null)
                {
                    throw new InvalidOperationException("Employee data not found.");
                }

                // Two missing supervisors (null or empty) throw here; the same user name in both
                // fields is one supervisor, who gets the message once.
                if (string.IsNullOrEmpty(emailsendemployee.DistPrimarySupervisor) && string.IsNullOrEmpty(emailsendemployee.DistSecondarySupervisor))
                {
                    throw new InvalidOperationException("Supervisor data not found.");
                }

                // Each supervisor is optional on its own: with the primary set and the secondary
                // empty, only the primary's address is added.
                var recipients = new List<string>();

                if (!string.IsNullOrEmpty(emailsendemployee.DistPrimarySupervisor))
                {
                    var primarySupervisor = await primarySupervisorNotifier.GetSupervisor(new equipment_Query { UserName = emailsendemployee.DistPrimarySupervisor });
                    if (primarySupervisor != null && !string.IsNullOrEmpty(primarySupervisor.Email))
                    {
                        recipients.Add(primarySupervisor.Email);
                    }
                }

                if (!string.IsNullOrEmpty(emailsendemployee.DistSecondarySupervisor) && emailsendemployee.DistSecondarySupervisor != emailsendemployee.DistPrimarySupervisor)
                {
                    var secondarySupervisor = await secondarySupervisorNotifier.GetSupervisor(new equipment_Query { UserName = emailsendemployee.DistSecondarySupervisor });
                    if (secondarySupervisor != null && !string.IsNullOrEmpty(secondarySupervisor.Email))
                    {
                        recipients.Add(secondarySupervisor.Email);
                    }
                }

                // This is reached when neither lookup produced an address, for example when both
                // supervisors are found but have an empty Email.
                if (!recipients.Any())
                {
                    throw new InvalidOperationException("No valid recipient emails found.");
                }

                // Subject and body are fixed literals and do not include inspectionRefId.
                var message = new Message(recipients, "Subject", "Content");
                // SendEmail returns nothing, so the true below means the message was handed over
                // without an exception, not that delivery was confirmed.
                emailService.SendEmail(message);

                return true;
            }
            catch (Exception ex)
            {
                // The exception is neither logged nor rethrown.
                return false;
            }
        }
    }

}
