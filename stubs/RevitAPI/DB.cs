// Stands in for Revit's API: the document, its elements, transactions and failures, only what the add-in calls.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public ElementId(long id) { Value = id; }
        public long Value { get; }
    }

    public enum BuiltInCategory { INVALID = -1, OST_GenericModel = -2000151 }

    public class Category
    {
        Category(ElementId id) { Id = id; }
        public ElementId Id { get; }
        public static Category GetCategory(Document document, BuiltInCategory categoryId) => new Category(new ElementId((long)categoryId));
    }

    public class CategorySet { }

    public class ElementSet { }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
    }

    public class Element
    {
        internal Document Document;
        internal BuiltInCategory Category = BuiltInCategory.INVALID;
        public ElementId Id { get; internal set; }
        public string Name { get; set; }
        public bool IsValidObject => Document?.GetElement(Id) == this;
        /// <summary>Stand-in only: the model-space bounding box.</summary>
        public BoundingBoxXYZ BoundingBox { get; set; }
        public BoundingBoxXYZ get_BoundingBox(View view) => BoundingBox;
        public GeometryObject GetGeometryObjectFromReference(Reference reference) => reference.Geometry;
    }

    public class ElementType : Element { }

    public class FamilySymbol : ElementType { }

    public class FamilyInstance : Element
    {
        internal readonly List<ElementId> PlacementPoints = new List<ElementId>();
    }

    public class ReferencePoint : Element
    {
        public XYZ Position { get; internal set; }
    }

    public class BasePoint : Element
    {
        public bool IsShared { get; set; }
    }

    public class View : Element
    {
        /// <summary>Stand-in only: the categories that the view hides.</summary>
        public HashSet<BuiltInCategory> HiddenCategories { get; } = new HashSet<BuiltInCategory>();
        public bool GetCategoryHidden(ElementId categoryId) => HiddenCategories.Contains((BuiltInCategory)categoryId.Value);
    }

    public class ProjectLocation : Element
    {
        readonly Transform totalTransform;
        /// <summary>Stand-in only: a location whose survey point lies where the transform puts it.</summary>
        public ProjectLocation(Transform totalTransform) { this.totalTransform = totalTransform; }
        public Transform GetTotalTransform() => totalTransform;
    }

    public class Reference
    {
        /// <summary>Stand-in only: a pick of this geometry of the element.</summary>
        public Reference(Element element, GeometryObject geometry) { ElementId = element.Id; Geometry = geometry; }
        public ElementId ElementId { get; }
        internal GeometryObject Geometry { get; }
    }

    public static class AdaptiveComponentInstanceUtils
    {
        public static IList<ElementId> GetInstancePlacementPointElementRefIds(FamilyInstance famInst) => famInst.PlacementPoints;
    }

    public class Document
    {
        Dictionary<long, Element> elements = new Dictionary<long, Element>();
        long lastId;

        public Application Application { get; } = new Application();
        public View ActiveView { get; } = new View();
        public ProjectLocation ActiveProjectLocation { get; set; }
        /// <summary>Stand-in only: the document's units.</summary>
        public Units Units { get; set; }
        public Units GetUnits() => Units;

        /// <summary>Stand-in only: adds the element under the next, highest id.</summary>
        public T Add<T>(T element) where T : Element
        {
            element.Id = new ElementId(++lastId);
            element.Document = this;
            elements[lastId] = element;
            return element;
        }

        public Element GetElement(ElementId id) => elements.GetValueOrDefault(id.Value);
        public Element GetElement(Reference reference) => GetElement(reference.ElementId);

        /// <summary>Deleting an adaptive instance deletes its placement points.</summary>
        public void Delete(ElementId elementId)
        {
            if (elements.Remove(elementId.Value, out Element element) && element is FamilyInstance instance)
                instance.PlacementPoints.ForEach(id => elements.Remove(id.Value));
        }

        /// <summary>Loads a Generic Models type of that name when the family file exists.</summary>
        public bool LoadFamilySymbol(string filename, string symbolName, out FamilySymbol symbol)
        {
            symbol = File.Exists(filename)
                ? Add(new FamilySymbol { Name = symbolName, Category = BuiltInCategory.OST_GenericModel })
                : null;
            return symbol != null;
        }

        internal IEnumerable<Element> Elements => elements.Values;
        internal Dictionary<long, Element> Snapshot() => new Dictionary<long, Element>(elements);
        internal void Restore(Dictionary<long, Element> snapshot) => elements = snapshot;
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        IEnumerable<Element> elements;
        public FilteredElementCollector(Document document) { elements = document.Elements.ToList(); }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.Category == category);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));

        FilteredElementCollector Where(Func<Element, bool> filter)
        {
            elements = elements.Where(filter);
            return this;
        }

        public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum TransactionStatus { Uninitialized, Started, Committed, RolledBack }

    /// <summary>
    /// Stand-in only, the base of Transaction and TransactionGroup: disposing one that was started
    /// and neither committed nor assimilated rolls the document back to its state at Start.
    /// </summary>
    public abstract class UndoScope : IDisposable
    {
        readonly Document document;
        Dictionary<long, Element> snapshot;
        protected UndoScope(Document document) { this.document = document; }

        protected TransactionStatus Begin()
        {
            snapshot = document.Snapshot();
            return TransactionStatus.Started;
        }

        protected TransactionStatus Keep()
        {
            snapshot = null;
            return TransactionStatus.Committed;
        }

        public void Dispose()
        {
            if (snapshot != null) document.Restore(snapshot);
            snapshot = null;
        }
    }

    public class Transaction : UndoScope
    {
        public Transaction(Document document) : base(document) { }
        public TransactionStatus Start(string name) => Begin();
        public TransactionStatus Commit() => Keep();
    }

    public class TransactionGroup : UndoScope
    {
        public TransactionGroup(Document document, string name) : base(document) { }
        public TransactionStatus Start() => Begin();
        public TransactionStatus Assimilate() => Keep();
    }

    public enum FailureProcessingResult { Continue }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureDefinitionId { }

    public static class BuiltInFailures
    {
        public static class InaccurateFailures
        {
            public static FailureDefinitionId InaccurateLine { get; } = new FailureDefinitionId();
        }
    }

    public class FailureMessageAccessor
    {
        readonly FailureDefinitionId id;
        /// <summary>Stand-in only: a failure of this definition.</summary>
        public FailureMessageAccessor(FailureDefinitionId id) { this.id = id; }
        public FailureDefinitionId GetFailureDefinitionId() => id;
    }

    public class FailuresAccessor
    {
        /// <summary>Stand-in only: the failures that a transaction raised.</summary>
        public FailuresAccessor(params FailureMessageAccessor[] messages) { Messages = messages.ToList(); }
        /// <summary>Stand-in only: the failures not deleted.</summary>
        public List<FailureMessageAccessor> Messages { get; }
        public IList<FailureMessageAccessor> GetFailureMessages() => Messages.ToList();
        public void DeleteWarning(FailureMessageAccessor failure) => Messages.Remove(failure);
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class DocumentChangedEventArgs : EventArgs
    {
        readonly ICollection<ElementId> added;
        internal DocumentChangedEventArgs(ICollection<ElementId> added) { this.added = added; }
        public ICollection<ElementId> GetAddedElementIds() => added;
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        /// <summary>1/32 inch, in feet.</summary>
        public double ShortCurveTolerance => 1.0 / 384;
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;
        internal void RaiseDocumentChanged(ICollection<DB.ElementId> added) => DocumentChanged?.Invoke(this, new DocumentChangedEventArgs(added));
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class OperationCanceledException : Exception { }
    public class InvalidOperationException : Exception { }
    public class ArgumentException : Exception { }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }
}
