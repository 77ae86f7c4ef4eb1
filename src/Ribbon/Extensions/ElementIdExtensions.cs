using Autodesk.Revit.DB;

namespace Brimeto.Ribbon.Extensions
{
    public static class ElementIdExtensions
    {
        public static long GetValue(this ElementId id)
        {
            return id.Value;
        }
    }
}
