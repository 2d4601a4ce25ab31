public interface Ferr2D_IPath
{
	/// <summary>
	/// Recreates this path.
	/// </summary>
	/// <param name="aFullRebuild">If set to <c>true</c> a full rebuild is forced.</param>
	void RecreatePath(bool aFullRebuild);
}

public enum Ferr2DT_TerrainDirection
{
	Top, Left, Right, Bottom, None = 100
}
public enum Ferr2DT_FillMode
{
	Closed, Skirt, None, InvertedClosed, FillOnlyClosed, FillOnlySkirt
}
