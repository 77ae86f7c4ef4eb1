using Autodesk.Revit.Attributes;
using TordeLin;
using System;

namespace Brimeto.Ribbon._3DMeasure
{
    /// <summary>
    /// Revit requires a TransactionMode on command classes. Manual means the command opens its own
    /// transactions.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    class RibbonCommand : AbstractRibbonCommand
    {
        public static Type Command { get; set; }

    }
}
