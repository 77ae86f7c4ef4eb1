using Autodesk.Revit.UI;

namespace TordeLin
{
    /// <summary>
    /// The add-in's entry point in Revit: at start-up the app adds its ribbon panel.
    /// </summary>
    public abstract class AbstractNORRALINApp : IExternalApplication
    {
        public virtual string TabTitle => "NORRALIN";

        public abstract string PanelTitle { get; }

        public abstract string StartupButtonName { get; }

        public abstract void AddRibbonPanel(UIControlledApplication application);

        public Result OnStartup(UIControlledApplication application)
        {
            AddRibbonPanel(application);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }
}
