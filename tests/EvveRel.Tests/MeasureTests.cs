using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brimeto.Ribbon._3DMeasure;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// The Revit stand-in keeps one running application.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvveRel.Tests
{
    /// <summary>
    /// Revit running with a metric document open, and the model as Command makes it: its commands
    /// queue Do* methods, the external event runs them with the UIApplication, and the user's
    /// picks come from the stand-in's queue.
    /// </summary>
    public abstract class RevitScene
    {
        protected readonly Document doc = new Document { Units = new Units(new FormatOptions(UnitTypeId.Millimeters, 1)) };
        protected readonly Queue<object> picks;
        protected readonly _3DMeasureModel model;

        protected RevitScene()
        {
            picks = new UIApplication(doc).ActiveUIDocument.Picks;
            model = new _3DMeasureModel();
        }

        protected static (double, double, double) Rounded(XYZ p) => (Math.Round(p.X, 9), Math.Round(p.Y, 9), Math.Round(p.Z, 9));
    }

    public class MeasureTests : RevitScene
    {
        void MeasureBetween(XYZ pt1, XYZ pt2)
        {
            picks.Enqueue(pt1);
            picks.Enqueue(pt2);
            model.Measure.Execute(null);
        }

        bool Holds<T>() => new FilteredElementCollector(doc).OfClass(typeof(T)).Any();

        [Fact]
        public void Measure_gives_the_line_between_two_picked_points_and_removes_the_temporary_component()
        {
            MeasureBetween(new XYZ(1, 2, 3), new XYZ(4, 6, 3));

            Assert.Equal(5, model.Length, 9);
            Assert.Equal((3.0, 4.0, 0.0), Rounded(model.Delta));
            Assert.Equal((1.0, 2.0, 3.0), Rounded(model.Pt1));
            Assert.Equal((4.0, 6.0, 3.0), Rounded(model.Pt2));
            Assert.Equal("millimeters", model.DisplayUnitType);
            Assert.False(model.PromptUser);
            Assert.Equal("NORRALIN_3DM", new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Single().Name);
            Assert.False(Holds<FamilyInstance>());
            Assert.False(Holds<ReferencePoint>());
        }

        [Fact]
        public void Measure_of_a_too_short_line_keeps_the_old_values_and_rolls_the_placement_back()
        {
            MeasureBetween(new XYZ(1, 2, 3), new XYZ(4, 6, 3));
            MeasureBetween(new XYZ(0, 0, 0), new XYZ(0.001, 0, 0));

            Assert.Empty(picks);
            Assert.Equal(5, model.Length, 9);
            Assert.Equal((1.0, 2.0, 3.0), Rounded(model.Pt1));
            Assert.False(Holds<FamilyInstance>());
            Assert.False(Holds<ReferencePoint>());
        }

        [Fact]
        public void Measure_in_a_view_that_hides_Generic_Models_warns()
        {
            doc.ActiveView.HiddenCategories.Add(BuiltInCategory.OST_GenericModel);

            model.Measure.Execute(null);

            Assert.True(model.ShowGMWarning);
        }

        [Fact]
        public void Select_point_gives_its_coordinates()
        {
            MeasureBetween(new XYZ(1, 2, 3), new XYZ(4, 6, 3));
            picks.Enqueue(new XYZ(7, 8, 9));

            model.SelectPoint.Execute(null);

            Assert.Equal((7.0, 8.0, 9.0), Rounded(model.Pt1));
            Assert.Equal((0.0, 0.0, 0.0), Rounded(model.Pt2));
            Assert.Equal((0.0, 0.0, 0.0), Rounded(model.Delta));
            Assert.Equal(0, model.Length);
            Assert.False(Holds<FamilyInstance>());
        }

        [Fact]
        public void Select_edge_gives_its_line_and_a_pick_that_is_no_edge_keeps_it()
        {
            Element wall = doc.Add(new Element());
            picks.Enqueue(new Reference(wall, new Edge(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(0, 3, 4)))));
            model.SelectEdge.Execute(null);

            picks.Enqueue(new Reference(wall, Line.CreateBound(new XYZ(0, 0, 0), new XYZ(1, 0, 0))));
            model.SelectEdge.Execute(null);

            Assert.Empty(picks);
            Assert.Equal(5, model.Length, 9);
            Assert.Equal((0.0, 0.0, 0.0), Rounded(model.Pt1));
            Assert.Equal((0.0, 3.0, 4.0), Rounded(model.Pt2));
        }

        [Fact]
        public void Bases_show_the_points_relative_to_the_project_base_point_or_the_survey_point()
        {
            _3DMeasureModel.BasePoint = new XYZ(10, 0, 0);
            _3DMeasureModel.ActiveProjectLocation = new ProjectLocation(Transform.CreateRotationAtPoint(new XYZ(0, 0, 1), Math.PI / 2, new XYZ(100, 0, 0)));
            MeasureBetween(new XYZ(12, 3, 0), new XYZ(15, 7, 0));

            model.BaseProjectPoint = true;
            model.BaseInternalPoint = false;
            Assert.Equal((2.0, 3.0, 0.0), Rounded(model.Pt1));
            Assert.Equal((5.0, 7.0, 0.0), Rounded(model.Pt2));

            model.BaseSurveyPoint = true;
            model.BaseProjectPoint = false;
            Assert.Equal((103.0, 88.0, 0.0), Rounded(model.Pt1));
            Assert.Equal((107.0, 85.0, 0.0), Rounded(model.Pt2));
            Assert.Equal(5, model.Delta.DistanceTo(XYZ.Zero), 9);

            model.BaseInternalPoint = true;
            model.BaseSurveyPoint = false;
            Assert.Equal((12.0, 3.0, 0.0), Rounded(model.Pt1));
        }

        [Fact]
        public void Close_finalises_the_model_so_that_later_commands_run_nothing()
        {
            model.Close.Execute(null);
            MeasureBetween(new XYZ(1, 2, 3), new XYZ(4, 6, 3));

            Assert.Equal(0, model.Length);
            Assert.Equal(2, picks.Count);
        }

        [Fact]
        public void LineWarningSwallower_deletes_only_inaccurate_line_warnings()
        {
            FailureMessageAccessor other = new FailureMessageAccessor(new FailureDefinitionId());
            FailuresAccessor failures = new FailuresAccessor(new FailureMessageAccessor(BuiltInFailures.InaccurateFailures.InaccurateLine), other);

            Assert.Equal(FailureProcessingResult.Continue, new LineWarningSwallower().PreprocessFailures(failures));
            Assert.Equal(new[] { other }, failures.Messages);
        }
    }
}
