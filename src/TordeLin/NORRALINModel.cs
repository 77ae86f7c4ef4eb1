using System.ComponentModel;

namespace TordeLin
{
    /// <summary>
    /// The base of the add-in's view models. Its RevitEventHandler runs the model's methods in
    /// Revit's API context.
    /// </summary>
    public class NORRALINModel : INotifyPropertyChanged
    {
        private bool enableButtons = true;

        public NORRALINModel()
        {
            RevitEventHandler = new RevitEventHandler(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public RevitEventHandler RevitEventHandler { get; }

        public bool EnableButtons
        {
            get { return enableButtons; }
            set
            {
                if (enableButtons == value) { return; }

                enableButtons = value;
                NotifyPropertyChanged(nameof(EnableButtons));
            }
        }

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Disposes the external event, so that nothing the model queues runs any more.
        /// </summary>
        public void Finalise()
        {
            RevitEventHandler.ExternalEvent.Dispose();
        }
    }
}
