using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.IO;
using System.Reflection;

namespace Brimeto.Ribbon.Utils
{
    public static class Utils
    {
        public static void ShowWarningTD(string title, string message, string link)
        {
            ShowTD(title, message, link, TaskDialogIcon.TaskDialogIconWarning);
        }

        public static void ShowErrorTD(string title, string message, string link)
        {
            ShowTD(title, message, link, TaskDialogIcon.TaskDialogIconError);
        }

        private static void ShowTD(string title, string message, string link, TaskDialogIcon icon)
        {
            TaskDialog td = new TaskDialog(title)
            {
                MainIcon = icon,
                MainContent = message,
            };
            if (!string.IsNullOrEmpty(link))
                td.FooterText = link;
            td.Show();
        }

        /// <summary>
        /// Lets the user pick an edge. Returns null when the picked geometry is not an edge; Esc
        /// throws Revit's OperationCanceledException.
        /// </summary>
        public static Curve GetCurve(UIDocument uiDoc, string prompt)
        {
            Reference reference = uiDoc.Selection.PickObject(ObjectType.Edge, prompt);
            Edge edge = uiDoc.Document.GetElement(reference).GetGeometryObjectFromReference(reference) as Edge;
            return edge?.AsCurve();
        }

        /// <summary>
        /// The Resources folder beside the add-in's assembly.
        /// </summary>
        public static string GetPathToBundleResources(UIApplication uiApp)
        {
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources");
        }
    }
}
