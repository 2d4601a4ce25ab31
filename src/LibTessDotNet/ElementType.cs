/*
 * Three element kinds with fixed values zero to two: polygons, connected polygons, boundary
 * contours.
 */
namespace LibTessDotNet
{
    public enum ElementType
    {
        Polygons = 0,
        ConnectedPolygons = 1,
        BoundaryContours = 2
    }
}
