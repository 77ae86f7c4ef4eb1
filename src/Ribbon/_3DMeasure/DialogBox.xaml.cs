using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Autodesk.Revit.UI;
using PropertyChanged;
using Brimeto.AuthAPI.View;

namespace Brimeto.Ribbon._3DMeasure
{
    /// <summary>
    /// Interaction logic for DialogBox.xaml
    /// </summary>
    public partial class DialogBox : Window, ICMLView<_3DMeasureModel>
    {
        public _3DMeasureModel Model { get; set; }
        public bool IsModal { get { return false; } }
        public  bool ContinueExecution { get; set; } = false;

        /// <summary>
        /// Static, so the last window position survives between instances and the next dialog can
        /// reopen where this one was.
        /// </summary>
        private static double lastTop;
        private static double lastLeft;

        public DialogBox ()
        {
            InitializeComponent ();

            SetLastWindowPosition ();

            this.Closed += DialogBox_Closed;
        }

        /// <summary>
        /// Opens the dialog where the last one was closed.
        /// </summary>
        private void SetLastWindowPosition ()
        {
            Top = lastTop;
            Left = lastLeft;
        }

        /// <summary>
        /// Position is stored before the model's close command runs; the order matters.
        /// </summary>
        private void DialogBox_Closed (object sender, EventArgs e)
        {
            //Somehow this store have to be before Model.Close.Execute but not sure why
            lastTop = this.Top;
            lastLeft = this.Left;

            Model.Close.Execute (null);
        }

        private void Close_Click (object sender, RoutedEventArgs e)
        {
            Close ();
        }

        /// <summary>
        /// Move window when MouseLeftDown event is triggered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseLeftButtonDown (object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown (e);
            // DragMove requires the left button to be down, which holds inside this handler, and
            // lets the borderless window be dragged from anywhere.
            DragMove ();
        }


        /// <summary>
        /// The plus and minus buttons share this handler, so each press toggles the state rather
        /// than forcing expand or collapse.
        /// </summary>
        private void Expand_Click (object sender, RoutedEventArgs e)
        {
            //expand the dialog
            Model.IsExpanded = !Model.IsExpanded;
        }

        /// <summary>
        /// Execute measuring on click
        /// </summary>
        public void ExecuteOnClick ()
        {
            // The measurement is queued by method name through the event handler instead of being
            // called directly on the model.
            Model.RevitEventHandler.EnqueueModelMethod ("DoMeasure");
        }

        private void Copy_Click (object sender, RoutedEventArgs e)
        {
            // Lines follow on-screen order: length, deltas, first point, second point, each ending
            // in a newline.
            string note = String.Format ("{0}\n{1}\n{2}\n{3}\n",
                lengthTextBox.Text, deltaTextBox.Text, coordPt1TextBox.Text, coordPt2TextBox.Text);

            Clipboard.SetText (note);
        }

        public bool IsClosed { get; set; }
        protected override void OnClosed (EventArgs e)
        {
            base.OnClosed (e);
            IsClosed = true;
        }

    }
}
