using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Media;

namespace TordeLin
{
    /// <summary>
    /// Describes one ribbon push button. Revit creates the RibbonCommandType by its name, and that
    /// command runs the CommandType.
    /// </summary>
    public class NORRALINRibbonButtonData
    {
        public string TabName { get; set; }
        public string PanelTitle { get; set; }
        public string ButtonName { get; set; }
        public string ButtonText { get; set; }
        public string ButtonToolTip { get; set; }
        public Assembly Assembly { get; set; }
        public Type RibbonCommandType { get; set; }
        public Type AvailabilityType { get; set; }
        public Type CommandType { get; set; }
        public ContextualHelp ContextualHelp { get; set; }
        public ImageSource BigImage { get; set; }
        public ImageSource SmallImage { get; set; }

        public static void SetupRibbonPushButton(UIControlledApplication application, NORRALINRibbonButtonData data)
        {
            try
            {
                application.CreateRibbonTab(data.TabName);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // The tab exists already: another NORRALIN add-in made it.
            }

            RibbonPanel panel = application.GetRibbonPanels(data.TabName).FirstOrDefault(p => p.Name == data.PanelTitle)
                ?? application.CreateRibbonPanel(data.TabName, data.PanelTitle);

            data.RibbonCommandType.GetProperty("Command").SetValue(null, data.CommandType);

            PushButtonData button = new PushButtonData(data.ButtonName, data.ButtonText, data.Assembly.Location, data.RibbonCommandType.FullName)
            {
                ToolTip = data.ButtonToolTip,
                LargeImage = data.BigImage,
                Image = data.SmallImage,
                AvailabilityClassName = data.AvailabilityType.FullName,
            };
            button.SetContextualHelp(data.ContextualHelp);
            panel.AddItem(button);
        }
    }
}
