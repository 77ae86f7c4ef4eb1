// Stands in for Revit's API: Autodesk.Revit.UI, the running application, the user's picks and the ribbon, only what the add-in calls.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded, Cancelled }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    /// <summary>Raise runs the handler at once with the running application, as Revit does when it next goes idle.</summary>
    public class ExternalEvent : IDisposable
    {
        readonly IExternalEventHandler handler;
        bool disposed;
        ExternalEvent(IExternalEventHandler handler) { this.handler = handler; }
        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);

        public void Raise()
        {
            if (!disposed) handler.Execute(UIApplication.Running);
        }

        public void Dispose() => disposed = true;
    }

    public class UIApplication
    {
        internal static UIApplication Running;

        /// <summary>Stand-in only: Revit, running with this document open (null: none); the newest is the running one.</summary>
        public UIApplication(Document document)
        {
            ActiveUIDocument = document == null ? null : new UIDocument(document);
            Application = document?.Application ?? new Application();
            Running = this;
        }

        public UIDocument ActiveUIDocument { get; }
        public Application Application { get; }
    }

    public enum FaceBasedPlacementType { Default, PlaceOnFace }

    public class PromptForFamilyInstancePlacementOptions
    {
        public FaceBasedPlacementType FaceBasedPlacementType { get; set; }
    }

    public class UIDocument
    {
        internal UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(Picks);
        }

        public Document Document { get; }
        public Selection.Selection Selection { get; }
        /// <summary>Stand-in only: the user's next picks, each an XYZ to place or a Reference to select.</summary>
        public Queue<object> Picks { get; } = new Queue<object>();

        /// <summary>
        /// The user places one instance with a point at each queued XYZ, one DocumentChanged a
        /// point, then presses Esc.
        /// </summary>
        public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol, PromptForFamilyInstancePlacementOptions options)
        {
            FamilyInstance instance = null;
            while (Picks.Count > 0 && Picks.Peek() is XYZ point)
            {
                Picks.Dequeue();
                var added = new List<ElementId>();
                if (instance == null)
                {
                    instance = Document.Add(new FamilyInstance { Name = familySymbol.Name, Category = familySymbol.Category });
                    added.Add(instance.Id);
                }
                ElementId pointId = Document.Add(new ReferencePoint { Position = point }).Id;
                instance.PlacementPoints.Add(pointId);
                added.Add(pointId);
                Document.Application.RaiseDocumentChanged(added);
            }
            throw new Exceptions.OperationCanceledException();
        }
    }

    public enum TaskDialogIcon { TaskDialogIconNone, TaskDialogIconWarning, TaskDialogIconError }

    /// <summary>Show writes the title and text to standard error: there is no window here.</summary>
    public class TaskDialog
    {
        readonly string title;
        public TaskDialog(string title) { this.title = title; }
        public string MainContent { get; set; }
        public string FooterText { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public void Show() => Console.Error.WriteLine($"{MainIcon} {title}: {MainContent} {FooterText}");
    }

    public enum ContextualHelpType { Url }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath) { HelpPath = helpPath; }
        public string HelpPath { get; }
    }

    public class PushButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
            Name = name;
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string Name { get; }
        public string Text { get; }
        public string AssemblyName { get; }
        public string ClassName { get; }
        public string ToolTip { get; set; }
        /// <summary>An ImageSource in Revit; object here, so that the stand-in needs no WPF.</summary>
        public object LargeImage { get; set; }
        public object Image { get; set; }
        public string AvailabilityClassName { get; set; }
        public ContextualHelp ContextualHelp { get; private set; }
        public void SetContextualHelp(ContextualHelp contextualHelp) => ContextualHelp = contextualHelp;
    }

    public class RibbonPanel
    {
        internal RibbonPanel(string name) { Name = name; }
        public string Name { get; }
        internal List<PushButtonData> Items { get; } = new List<PushButtonData>();
        public void AddItem(PushButtonData itemData) => Items.Add(itemData);
    }

    public class UIControlledApplication
    {
        readonly Dictionary<string, List<RibbonPanel>> tabs = new Dictionary<string, List<RibbonPanel>>();

        public void CreateRibbonTab(string tabName)
        {
            if (tabs.ContainsKey(tabName)) throw new Exceptions.ArgumentException();
            tabs[tabName] = new List<RibbonPanel>();
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName) => tabs[tabName];

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            var panel = new RibbonPanel(panelName);
            tabs[tabName].Add(panel);
            return panel;
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Element, Edge }

    public class Selection
    {
        readonly Queue<object> picks;
        internal Selection(Queue<object> picks) { this.picks = picks; }

        /// <summary>The next queued pick; none: the user pressed Esc.</summary>
        public Reference PickObject(ObjectType objectType, string statusPrompt) =>
            picks.Count > 0 ? (Reference)picks.Dequeue() : throw new Exceptions.OperationCanceledException();
    }
}
