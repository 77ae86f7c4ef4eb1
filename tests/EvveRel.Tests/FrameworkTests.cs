using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TordeLin;
using Xunit;

namespace EvveRel.Tests
{
    public class FrameworkTests : RevitScene
    {
        [Fact]
        public void Availability_needs_an_open_document()
        {
            Assert.True(new Availability().IsCommandAvailable(new UIApplication(doc), new CategorySet()));
            Assert.False(new Availability().IsCommandAvailable(new UIApplication(null), new CategorySet()));
        }

        [Fact]
        public void A_method_that_throws_stays_in_the_handler_and_the_next_command_runs()
        {
            model.SelectEdge.Execute(null);

            Assert.True(model.EnableButtons);
            picks.Enqueue(new XYZ(7, 8, 9));
            model.SelectPoint.Execute(null);
            Assert.Equal((7.0, 8.0, 9.0), Rounded(model.Pt1));
        }
    }
}
