/*
 * Spline generation modes: on each point, or by distance.
 */
namespace SplineTool
{
    public enum GenerateType
    {
        GenerateOnPoint,
        GenerateByDistance
    }
}
