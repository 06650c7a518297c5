/*
 * Names one tutorial by its GUID, held as a string.
 */
namespace DataLayer.Models.Request.Tutorial
{
    public class TutorialId
    {
        public string tutorial_guid { get; set; }
    }
}
