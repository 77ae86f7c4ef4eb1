using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace TordeLin
{
    /// <summary>
    /// The button is available only while a document is open.
    /// </summary>
    public class Availability : IExternalCommandAvailability
    {
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return applicationData.ActiveUIDocument != null;
        }
    }
}
