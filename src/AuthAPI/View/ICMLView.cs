using System.Windows;
using Autodesk.Revit.UI;

namespace Brimeto.AuthAPI.View
{
    /// <summary>
    /// Steps run in declared order; Processing is last, not first.
    /// </summary>
    public enum ReportFlowState
        
    {
        Step1Email,
        Step2Message,
        Step3ThankYou,
        Processing
    }


    public enum TrialFlowState
    {
        Processing,
        Available,
        Active,
        NotAvailable,
    }

    public enum LoginFlowState
    {
        Processing,
        Email,
        Token,
        Finished,
    }

    /// <summary>
    /// T is the model type the view is bound to, such as the measuring model.
    /// </summary>
    public interface ICMLView<T>
    {
        /// <summary>
        /// Get or set the view's model.
        /// </summary>
        T Model { get; set; }

        /// <summary>
        /// Shows the view in non modal mode
        /// </summary>
        void Show();

        /// <summary>
        /// Shows the view in modal mode
        /// </summary>
        /// <returns>True or false depending on user interaction</returns>
        bool? ShowDialog();

        /// <summary>
        /// Show the view in active mode
        /// </summary>
        /// <returns></returns>
        bool Focus();

        /// <summary>
        /// Gets or sets the window state.
        /// </summary>
        WindowState WindowState { get; set; }

        /// <summary>
        /// The window context
        /// </summary>
        object DataContext { get; set; }

        /// <summary>
        /// Execution ending
        /// false when the execution finishes, true when restart occurs 
        /// </summary>
        bool ContinueExecution { get; set; }

        /// <summary>
        /// Gets if the view is being shown modally.
        /// Contains true if the view is being shown through ShowDialog.
        /// Contains false if the view is being shown through Show.
        /// </summary>
        bool IsModal { get; }


        /// <summary>
        /// Launch the choosen functionality on Dialog Button clickinside Dialog.
        /// </summary>
        void ExecuteOnClick();


        // Flag indicating whether the this view has been closed.
        bool IsClosed { get; set; }
    }
}
