/*
 * Names three coordinate origins: internal, base point and survey point.
 */
namespace Brimeto.Ribbon._3DMeasure
{
    public enum CoordinateOrigin
    {
        Internal,
        BasePoint,
        SurveyPoint,
    }
}
