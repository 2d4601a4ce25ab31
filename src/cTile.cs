/*
 * A tile pairs a section prefab with a difficulty; a group holds an array of tiles.
 */
using UnityEngine;

public class cTile
{
	public GameObject tilePrefab;
	public int difficulty;
}

public class cTilesGroup
{
	public cTile[] m_tiles;
}
