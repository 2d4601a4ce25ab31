/*
 * Delegate type that takes a position, data objects and weights, and returns an object.
 */
namespace LibTessDotNet
{
    public delegate object CombineCallback(Vec3 position, object[] data, float[] weights);
}
