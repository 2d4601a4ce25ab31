/*
 * Struct that pairs a Vec3 position with any data object for each vertex.
 */
namespace LibTessDotNet
{
    public struct ContourVertex
    {
        public Vec3 Position;
        public object Data;
    }
}
