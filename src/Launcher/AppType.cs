/*
 * Application kinds; Unknown is -1, so Windows takes value 0.
 */
namespace Brimeto.Launcher
{
    enum AppType
    {
        Unknown = -1,
        Windows,
        CAD,
        Revit,
        ExcelTemplate

    };
}
