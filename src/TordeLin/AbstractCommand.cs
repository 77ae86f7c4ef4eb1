using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brimeto.AuthAPI;
using Brimeto.AuthAPI.View;
using System.Windows;

namespace TordeLin
{
    /// <summary>
    /// Checks the licence, then opens the modeless view bound to a new model, or focuses the one
    /// still open, and starts its job.
    /// </summary>
    public abstract class AbstractCommand<TModel, TView> : IExternalCommand
        where TModel : NORRALINModel, new()
        where TView : ICMLView<TModel>, new()
    {
        private static TView view;

        public abstract LeaseManager GetAppInfo();

        public virtual void PreExecute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            ApplicationGUIStatus status = GetAppInfo().Check();
            if (status != ApplicationGUIStatus.Licensed && status != ApplicationGUIStatus.Trial)
            {
                message = "No valid licence: " + status;
                return Result.Failed;
            }

            PreExecute(commandData, ref message, elements);

            if (view != null && !view.IsClosed)
            {
                if (view.WindowState == WindowState.Minimized)
                    view.WindowState = WindowState.Normal;
                view.Focus();
            }
            else
            {
                TModel model = new TModel();
                view = new TView { Model = model, DataContext = model };
                view.Show();
            }

            view.ExecuteOnClick();
            return Result.Succeeded;
        }
    }
}
