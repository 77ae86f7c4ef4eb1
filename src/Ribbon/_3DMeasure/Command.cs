using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brimeto.AuthAPI;
using TordeLin;
using System.Linq;
using System.Reflection;

namespace Brimeto.Ribbon._3DMeasure
{
    [Transaction(TransactionMode.Manual)]
    public class Command : AbstractCommand<_3DMeasureModel, DialogBox>
    {
        public override LeaseManager GetAppInfo()
        {
            // The third argument is an RSA public key written as a JSON Web Key. Its quotes are
            // escaped inside the C# string, so it must stay valid JSON.
            return UserStatus.Status.LeaseManagerFromAssembly("3DMeasure", Assembly.GetExecutingAssembly(), "{\"e\":\"AQAB\",\"kid\":\"<product-key-id>\",\"kty\":\"RSA\",\"n\":\"<product-public-key-modulus>\"}", true);


        }

        public override void PreExecute(ExternalCommandData commandData, ref string message, ElementSet elements)

        {
            // Set default units
            SetDefaultOptions(commandData.Application.ActiveUIDocument.Document);



        }


        /// <summary>
        /// Fills the model's static settings before the dialog opens. LengthConverter and the
        /// base-point transforms read them.
        /// </summary>
        private void SetDefaultOptions(Document doc)
        {
            _3DMeasureModel.UnitsOptions = doc.GetUnits();
            _3DMeasureModel.ActiveProjectLocation = doc.ActiveProjectLocation;

            var baseCollection = new FilteredElementCollector(doc)
                .OfClass(typeof(BasePoint)).ToList();

            foreach (BasePoint bpt in baseCollection)
            {
                // A null view asks for the model-space bounding box. Base points without one are
                // skipped.
                if (bpt.get_BoundingBox(null) != null)
                {
                    // A shared BasePoint is the survey point, so this keeps the first project base
                    // point found. If none qualifies, BasePoint keeps its previous value.
                    if (!bpt.IsShared)
                    {
                        _3DMeasureModel.BasePoint = bpt.get_BoundingBox(null).Min;
                        break;
                    }
                }
            }
        }
    }

}
