using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Brimeto.AuthAPI;
using Brimeto.Ribbon.Extensions;
using Brimeto.Ribbon.Resources;
using Brimeto.Ribbon.Utils;
using TordeLin;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace Brimeto.Ribbon._3DMeasure
{

    /// <summary>
    /// View model for the measure dialog. Pt1, Pt2, Delta and Length are in internal units (feet)
    /// and are converted only for display.
    /// </summary>
    public class _3DMeasureModel : NORRALINModel
    {
        #region Logger
        private static Lazy<Logger> _logger = new Lazy<Logger>(NORRALINLoggerManager.ClassLogger);

        public static Logger Logger => _logger.Value;
        #endregion


        #region Fields
        /// <summary>
        /// Picked points in internal coordinates. Pt1 and Pt2 are these points after the chosen
        /// base transform.
        /// </summary>
        XYZ pt1BaseInternal = new XYZ();
        XYZ pt2BaseInternal = new XYZ();
        FamilyInstance _adaptiveComponent = null;
        private double _length;
        XYZ _delta = new XYZ();
        XYZ _pt1 = new XYZ();
        XYZ _pt2 = new XYZ();
        private bool _baseInternalPoint = true;
        private bool baseProjectPoint = false;
        private bool baseSurveyPoint = false;
        private bool isExpanded = false;
        private bool promptUser = true;
        private string _displayUnitType;
        /// <summary>
        /// Must match both the family type name and the .rfa file name in the bundle resources.
        /// </summary>
        private string AdtCompName { get; } = "NORRALIN_3DM";
        private bool showGMWarning = false;
        private string prompt;
        #endregion

        public _3DMeasureModel()
        {


            // The queued strings must match the Do* method names below. Renaming a method without
            // its string breaks that button.
            Measure = new SimpleRelayCommand(obj => RevitEventHandler.EnqueueModelMethod("DoMeasure"));
            SelectPoint = new SimpleRelayCommand(obj => RevitEventHandler.EnqueueModelMethod("DoSelectPoint"));
            SelectEdge = new SimpleRelayCommand(obj => RevitEventHandler.EnqueueModelMethod("DoSelectEdge"));
            Close = new SimpleRelayCommand(obj => RevitEventHandler.EnqueueModelMethod("DoClose"));

        }


        /// <summary>
        /// These statics are set by Command before the dialog exists. They are shared by every
        /// instance.
        /// </summary>
        internal static Units UnitsOptions { get; set; }

        internal static XYZ BasePoint { get; set; }

        internal static ProjectLocation ActiveProjectLocation { get; set; }

        private FamilyInstance AdaptiveComponent
        {
            get => _adaptiveComponent;
            set
            {
                if (Equals(_adaptiveComponent, value)) { return; }

                _adaptiveComponent = value;
                NotifyPropertyChanged(nameof(AdaptiveComponent));
            }
        }

        public double Length
        {
            get { return _length; }
            private set
            {
                if (_length == value) { return; }

                _length = value;
                NotifyPropertyChanged(nameof(Length));
            }
        }


        public XYZ Delta
        {
            get { return _delta; }
            private set
            {
                if (Equals(_delta, value)) { return; }
                _delta = value;
                NotifyPropertyChanged(nameof(Delta));
            }
        }

        public XYZ Pt1
        {
            get
            {
                return _pt1;
            }
            private set
            {
                if (Equals(_pt1, value)) { return; }
                _pt1 = value;
                NotifyPropertyChanged(nameof(Pt1));
            }
        }

        public XYZ Pt2
        {
            get { return _pt2; }
            private set
            {
                if (Equals(_pt2, value)) { return; }
                _pt2 = value;
                NotifyPropertyChanged(nameof(Pt2));
            }
        }

        public string DisplayUnitType
        {
            // Drawing code needs lowercase 'mm', 'm' not 'MM', 'M'
            get
            {

                if (_displayUnitType != null)
                    return _displayUnitType.ToLower(); else
                    return _displayUnitType;
            }
            private set
            {
                if (string.Equals(_displayUnitType, value, StringComparison.Ordinal)) { return; }

                _displayUnitType = value;
                NotifyPropertyChanged(nameof(DisplayUnitType));
            }
        }

        /// <summary>
        /// The three base flags are independent. UpdateCoordsAndDeltas tests project first, then
        /// survey, so project wins if several are true.
        /// </summary>
        public bool BaseInternalPoint
        {
            get { return _baseInternalPoint; }
            set
            {
                if (_baseInternalPoint == value) { return; }

                _baseInternalPoint = value;
                NotifyPropertyChanged(nameof(BaseInternalPoint));
                UpdateCoordsAndDeltas();
            }
        }

        public bool BaseProjectPoint
        {
            get { return baseProjectPoint; }
            set
            {
                if (baseProjectPoint == value) { return; }

                baseProjectPoint = value;
                NotifyPropertyChanged(nameof(BaseProjectPoint));
                UpdateCoordsAndDeltas();
            }
        }

        public bool BaseSurveyPoint
        {
            get { return baseSurveyPoint; }
            set
            {
                if (baseSurveyPoint == value) { return; }

                baseSurveyPoint = value;
                NotifyPropertyChanged(nameof(BaseSurveyPoint));
                UpdateCoordsAndDeltas();
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value) { return; }

                isExpanded = value;
                NotifyPropertyChanged(nameof(IsExpanded));
            }
        }


        public bool PromptUser
        {
            get { return promptUser; }
            set
            {
                if (promptUser == value) { return; }

                promptUser = value;
                NotifyPropertyChanged(nameof(PromptUser));
            }
        }

        public string Prompt
        {
            get { return prompt; }
            set
            {
                if (string.Equals(prompt, value, StringComparison.Ordinal)) { return; }

                prompt = value;
                NotifyPropertyChanged(nameof(Prompt));
            }
        }

        public bool ShowGMWarning
        {
            get { return showGMWarning; }
            set
            {
                if (showGMWarning == value) { return; }

                showGMWarning = value;
                NotifyPropertyChanged(nameof(ShowGMWarning));
            }
        }


        /// <summary>
        /// Example: with the project base point at (10,0,0), an internal point (12,3,0) shows as
        /// (2,3,0). The survey transform can also rotate, so deltas change per base but their
        /// length does not.
        /// </summary>
        void UpdateCoordsAndDeltas()
        {
            Transform tr = null;
            if (BaseProjectPoint)
            {
                tr = Transform.CreateTranslation(BasePoint).Inverse;

            }

            else if (BaseSurveyPoint)
            {
                tr = ActiveProjectLocation.GetTotalTransform().Inverse;

            }

            else // internal coords
            {
                // Identity transform, so the internal coordinates pass through unchanged.
                tr = Transform.CreateTranslation(XYZ.Zero);
            }

            Pt1 = tr.OfPoint(pt1BaseInternal);
            Pt2 = tr.OfPoint(pt2BaseInternal);
            Delta = Pt2 - Pt1;
        }


        void UpdateUnits(Autodesk.Revit.DB.Document doc)
        {

            UnitsOptions = doc.GetUnits();
            var lengthFormat = doc.GetUnits().GetFormatOptions(SpecTypeId.Length);
            DisplayUnitType = LabelUtils.GetLabelForUnit(lengthFormat.GetUnitTypeId());
        }

        /// <summary>
        /// Clears the previous temporary component first. A null curve therefore leaves the old
        /// values on screen with nothing placed.
        /// </summary>
        void UpdateData(Autodesk.Revit.DB.Document doc, Curve curve)
        {
            ClearAdtComponent(doc);

            if (curve == null)
            {
                Brimeto.Ribbon.Utils.Utils.ShowWarningTD(LocalisedTexts.InvalidSelection, LocalisedTexts.InvalidSelection, LocalisedTexts.Measure3DDocsLink);
                return;
            }

            pt1BaseInternal = curve.GetEndPoint(0);
            pt2BaseInternal = curve.GetEndPoint(1);
            UpdateCoordsAndDeltas();
            UpdateUnits(doc);
            // Curve.Length is in feet. LengthConverter applies the project units.
            Length = curve.Length;
            PromptUser = false;
            ShowGMWarning = false;
        }

        /// <summary>
        /// A single point has no second point, so pt2 is the internal origin.
        /// </summary>
        void UpdateData(Autodesk.Revit.DB.Document doc, XYZ pt)
        {
            ClearAdtComponent(doc);

            pt1BaseInternal = pt;
            pt2BaseInternal = XYZ.Zero;
            UpdateCoordsAndDeltas();
            UpdateUnits(doc);
            Length = 0d;
            // Must follow UpdateCoordsAndDeltas, which would otherwise leave Delta as Pt2 - Pt1.
            Delta = XYZ.Zero;
            PromptUser = false;
        }

        #region Commands
        public ICommand SelectPoint
        {
            get => _selectPoint;
            private set
            {
                if (Equals(_selectPoint, value)) { return; }

                _selectPoint = value;
                NotifyPropertyChanged(nameof(SelectPoint));
            }
        }


        /// <summary>
        /// Places a one-point adaptive component, reads its point, and then deletes it through
        /// UpdateData.
        /// </summary>
        public void DoSelectPoint(UIApplication uiApp)
        {

            Autodesk.Revit.DB.Document doc = uiApp.ActiveUIDocument.Document;

            SetPrompt(LocalisedTexts.Select1Point);

            FamilySymbol famSymb = GetAdtComponentFamSymbol(uiApp);

            // Nothing can be placed if the family was neither found nor loaded.
            if (famSymb == null)
            {
                return;
            }

            // Create TransactionGroup so that Zero, One and Two point operations can be a single transaction for undo
            using (TransactionGroup tg = new TransactionGroup(doc, LocalisedTexts.Measure3DTransactionName))
            {
                // Start transaction group
                tg.Start();

                // Add adaptive component for 1 point
                bool added = AddOneInstance(uiApp, 1, famSymb);

                // if adt was added
                if (added)
                {
                    // extract reference points from within the instance
                    var refPoints = GetRefPointsFromInstance(doc);

                    // if reference points are found
                    if (refPoints != null)
                    {
                        // Assign reference points to variables to retrieve coordinates
                        XYZ pt1 = refPoints[0].Position;

                        // Update coordinates and deltas
                        UpdateData(doc, pt1);
                    }

                }

                // Assimilate transaction group 
                tg.Assimilate();
            }

        }


        public ICommand SelectEdge
        {
            get => _selectEdge;
            private set
            {
                if (Equals(_selectEdge, value)) { return; }

                _selectEdge = value;
                NotifyPropertyChanged(nameof(SelectEdge));
            }
        }


        /// <summary>
        /// Edge picking places no component, so no transaction group is needed here.
        /// </summary>
        public void DoSelectEdge(UIApplication uiApp)
        {
            Autodesk.Revit.DB.Document doc = uiApp.ActiveUIDocument.Document;
            UIDocument uiDoc = uiApp.ActiveUIDocument;

            SetPrompt(LocalisedTexts.SelectEdge);

            try
            {
                Curve curve = Brimeto.Ribbon.Utils.Utils.GetCurve(uiDoc, LocalisedTexts.PromptEdgeSelection);
                UpdateData(doc, curve);
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                Brimeto.Ribbon.Utils.Utils.ShowErrorTD(LocalisedTexts.Error, LocalisedTexts.Measure3DViewTypeWarning, LocalisedTexts.Measure3DDocsLink);
            }
        }


        public ICommand Measure
        {
            get => _measure;
            private set
            {
                if (Equals(_measure, value)) { return; }

                _measure = value;
                NotifyPropertyChanged(nameof(Measure));
            }
        }

        public void DoMeasure(UIApplication uiApp)
        {
            Autodesk.Revit.DB.Document doc = uiApp.ActiveUIDocument.Document;

            SetPrompt(LocalisedTexts.Select2Points);
            // Runs before placement so the hidden-category warning is shown while the user places
            // points. Only UpdateData(curve) resets it.
            CheckGenericModelsCat(doc);

            FamilySymbol famSymb = GetAdtComponentFamSymbol(uiApp);
            if (famSymb == null)
                return;

            // Set before Start so the log reads Uninitialized if Start itself throws.
            TransactionStatus tgStatus = TransactionStatus.Uninitialized;

            // Create TransactionGroup so that Zero, One and Two point operations can be a single transaction for undo
            using (TransactionGroup tg = new TransactionGroup(doc, LocalisedTexts.Measure3DTransactionName))
            {
                try
                {
                    // Start transaction group
                    tgStatus = tg.Start();

                    // Add adaptive component for 2 points
                    bool added = AddOneInstance(uiApp, 2, famSymb);

                    // if adt was added
                    if (added)
                    {
                        // extract reference points from within the instance
                        var refPoints = GetRefPointsFromInstance(doc);

                        // if reference points are found
                        if (refPoints != null)
                        {
                            // Assign reference points to variables to retrieve coordinates
                            XYZ pt1 = refPoints[0].Position;
                            XYZ pt2 = refPoints[1].Position;

                            // Line.CreateBound throws for points closer than this tolerance, so
                            // the check must come first. Returning without Assimilate lets
                            // disposal roll the group back, which removes the placed component.
                            if (pt1.DistanceTo(pt2) < doc.Application.ShortCurveTolerance)
                            {
                                Brimeto.Ribbon.Utils.Utils.ShowWarningTD(LocalisedTexts.LineTooShort, LocalisedTexts.LineTooShortMsg, LocalisedTexts.LineTooShortLink);
                                return;
                            }

                            Line line = Line.CreateBound(pt1, pt2);
                            // Update coordinates and deltas
                            UpdateData(doc, line);
                        }

                    }

                    // Assimilate transaction group 
                    tg.Assimilate();
                }
                catch (Exception ex)
                {
                    Logger.Info("Transaction group status: {tgStatus}", tgStatus);
                    Logger.Error(ex, "3DMeasure DoMeasure exception");
                    // Rethrows after logging. Disposing the unassimilated group rolls back the
                    // placement.
                    throw;
                }

            }
        }

        /// <summary>
        /// Looks the type up by name among Generic Models. If it is absent, the family is loaded
        /// from the bundle in its own transaction, outside any group, so the load is a separate
        /// undo step that stays. famSymb stays null if loading fails.
        /// </summary>
        private FamilySymbol GetAdtComponentFamSymbol(UIApplication uiApp)
        {
            Autodesk.Revit.DB.Document doc = uiApp.ActiveUIDocument.Document;

            FamilySymbol famSymb = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_GenericModel).OfClass(typeof(FamilySymbol))
                .FirstOrDefault(x => x.Name == AdtCompName) as FamilySymbol;

            if (famSymb == null)
            {
                string bundleFolder = Brimeto.Ribbon.Utils.Utils.GetPathToBundleResources(uiApp);
                string filePath = Path.Combine(bundleFolder, AdtCompName + ".rfa");



                using (Transaction tLoadFamiliesAndCreateType = new Transaction(doc))
                {
                    tLoadFamiliesAndCreateType.Start(LocalisedTexts.LoadTypeTransactionName);
                    doc.LoadFamilySymbol(filePath, AdtCompName, out famSymb);
                    tLoadFamiliesAndCreateType.Commit();
                }
            }

            return famSymb;
        }


        /// <summary>
        /// Takes the instance with the largest id as the one just placed. It is remembered so
        /// UpdateData deletes it next. Returns null when none exists. A list entry is null if an id
        /// is not a ReferencePoint.
        /// </summary>
        List<ReferencePoint> GetRefPointsFromInstance(Autodesk.Revit.DB.Document doc)
        {
            var adt = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_GenericModel).WhereElementIsNotElementType().OfClass(typeof(FamilyInstance))
                .Where(x => x.Name == AdtCompName)
                .OrderByDescending(x => x.Id.GetValue())
                .FirstOrDefault() as FamilyInstance;

            if (adt != null)
            {
                if (adt.IsValidObject)
                {
                    AdaptiveComponent = adt;

                    IList<ElementId> refPtIds = AdaptiveComponentInstanceUtils.GetInstancePlacementPointElementRefIds(adt);
                    var refPoints = refPtIds.Select(x => doc.GetElement(x) as ReferencePoint).ToList();
                    return refPoints;
                }
            }
            return null;
        }

        /// <summary>
        /// IsValidObject is false once the element is gone by undo, rollback or an earlier delete.
        /// That is why the field never needs clearing.
        /// </summary>
        void ClearAdtComponent(Autodesk.Revit.DB.Document doc)
        {

            //check if adaptive component is valid
            if (AdaptiveComponent != null)
            {
                if (AdaptiveComponent.IsValidObject)
                {
                    using (Transaction t = new Transaction(doc))
                    {
                        t.Start("NORRALIN - Delete Adt component");
                        doc.Delete(AdaptiveComponent.Id);
                        t.Commit();
                    }
                }
            }
        }


        /// <summary>
        /// Disables the buttons and shows the prompt while Revit waits for picks.
        /// </summary>
        void SetPrompt(string s)
        {
            EnableButtons = false;
            PromptUser = !EnableButtons;
            Prompt = s;

        }


        void CheckGenericModelsCat(Autodesk.Revit.DB.Document doc)
        {
            View activeView = doc.ActiveView;
            Category genericCat = Category.GetCategory(doc, BuiltInCategory.OST_GenericModel);

            // if view hides Generic Models category, prompt that it may need to be updated
            if (activeView.GetCategoryHidden(genericCat.Id))
            {
                ShowGMWarning = true;
            }
        }

        /// <summary>
        /// Placement repeats until cancelled. DocumentChanged events are counted, and two Enter
        /// presses end it. changeCount starts at -1, so with inputCount 2 the Enters go on the fourth event.
        /// The cancelled flag sends them once only.
        /// </summary>
        bool AddOneInstance(UIApplication uiApp, int inputCount, FamilySymbol famSymb)
        {
            int changeCount = -1;
            bool cancelled = false;

            // List for capturing actual count of elements added
            List<ElementId> addedInstances = new List<ElementId>();

            //Event handler to capture added elements
            var eh = new EventHandler<DocumentChangedEventArgs>((sender, e) =>
            {
                changeCount++;

                // ids of added elements
                var added = e.GetAddedElementIds();
                addedInstances.AddRange(added);

                // cancel instance placements
                if (addedInstances.Count > 0 && changeCount > inputCount && !cancelled)
                {
                    cancelled = true;
                    Press.Keys("\r\r");
                }

            });

            UIDocument uiDoc = uiApp.ActiveUIDocument;

            // Set options
            PromptForFamilyInstancePlacementOptions options
                = new PromptForFamilyInstancePlacementOptions();

            // Lets the points snap onto element faces.
            options.FaceBasedPlacementType = FaceBasedPlacementType.PlaceOnFace;

            uiApp.Application.DocumentChanged += eh;


            try
            {
                // prompt for placement
                uiDoc.PromptForFamilyInstancePlacement(famSymb, options);

            }

            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // SwallowOperationCancelled
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                Brimeto.Ribbon.Utils.Utils.ShowErrorTD(LocalisedTexts.Error, LocalisedTexts.Measure3DViewTypeWarning, LocalisedTexts.Measure3DDocsLink);

            }

            // Must be detached, or later document changes would keep counting and pressing keys.
            uiApp.Application.DocumentChanged -= eh;

            return addedInstances.Count > 0;
        }

        public ICommand Close
        {
            get => _close;
            private set
            {
                if (Equals(_close, value)) { return; }

                _close = value;
                NotifyPropertyChanged(nameof(Close));
            }
        }

        public void DoClose(UIApplication uiApp)
        {
            Finalise();
        }



        #endregion


        #region Fields

        private ICommand _selectPoint;

        private ICommand _selectEdge;

        private ICommand _measure;

        private ICommand _close;
        #endregion




    }
}
