// Stand-in for LibTessDotNet's vector type; the rest of that library is neither here nor called.
namespace LibTessDotNet
{
	public struct Vec3
	{
		public float X, Y, Z;
	}
}
