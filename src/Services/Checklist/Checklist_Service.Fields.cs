/*
 * Helpers for the checklist service: turning an upload into Base64, writing per-section totals
 * into the ck_json document, and finding a weekday's date within a week. It also holds the
 * database connection service and configuration given to the constructor.
 */
using BusinessRepository.IServices.IData;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Checklist
{
    public partial class Checklist_Service
    {
        private readonly IDatabaseConnectionService _databaseConnectionService;
        private readonly IConfiguration _configuration;

        // The checklist sections of ck_json, in the order UpdateCkJsonCounts takes their totals.
        private static readonly string[] CkSections =
        {
            "ck_carinterior", "ck_stdequipment", "ck_sideview", "ck_sideviewrear", "ck_frontview",
            "ck_rearview", "ck_landingsupportleft", "ck_landingsupportright", "ck_landingsupportfront",
            "ck_landingsupportrear", "ck_roofview", "ck_tyreviewfront", "ck_tyreviewrear",
            "ck_underchasisviewleft_side1", "ck_underchasisviewleft_side2", "ck_underchasisviewleft_side3",
            "ck_underchasisviewleft_side4", "ck_underchasisviewright_side1", "ck_underchasisviewright_side2",
            "ck_underchasisviewright_side3", "ck_underchasisviewright_side4"
        };

        public Checklist_Service(IDatabaseConnectionService databaseConnectionService, IConfiguration configuration)
        {
            _databaseConnectionService = databaseConnectionService;
            _configuration = configuration;
        }

        /// <summary>
        /// Reads the whole upload into memory before encoding it, so the Base64 string is about a
        /// third larger than the file.
        /// </summary>
        private static async Task<string> ConvertToBase64Async(IFormFile file)
        {
            using var stream = new MemoryStream();
            await file.CopyToAsync(stream);
            return Convert.ToBase64String(stream.ToArray());
        }

        /// <summary>Writes each section's total into ck_json as "&lt;section&gt;_total" and returns the new JSON.</summary>
        private static string UpdateCkJsonCounts(string ckJson, params int[] totals)
        {
            // Throws if ckJson is not a JSON object. Totals are matched to CkSections by position,
            // so the first total becomes ck_carinterior_total and the second
            // ck_stdequipment_total.
            var root = JObject.Parse(ckJson);
            // Stops at the shorter list. With 21 sections and 3 totals, only the first three keys
            // are written and the rest stay as they were; totals beyond the 21st are ignored.
            for (int i = 0; i < CkSections.Length && i < totals.Length; i++)
            {
                root[CkSections[i] + "_total"] = totals[i];
            }
            return root.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>The date of the given day in the week that starts on weekStart (a Monday).</summary>
        private static DateTime GetDateForDayOfWeek(DateTime weekStart, DayOfWeek day)
        {
            // DayOfWeek numbers Sunday 0 and Monday 1. Wednesday therefore lands (3-1+7)%7 = 2
            // days after weekStart and Sunday (0-1+7)%7 = 6 days after, with the time of day
            // dropped.
            return weekStart.Date.AddDays(((int)day - (int)DayOfWeek.Monday + 7) % 7);
        }
    }
}
