/*
 * Registers a 3-wide car and a 2-wide bike prefab, and builds the terrain test scene, which loads
 * FX_Explode registered by TruckAssets.
 */
using UnityEngine;

/// <summary>The terrain test scene: TestTerrainGenerate.</summary>
public static partial class Scenes
{
	static void TerrainAssets()
	{
		Prefab("PlayerCarGenLevel", Car("PlayerCarGenLevel", 3f, 1.2f).gameObject);
		Prefab("PlayerBike", Car("PlayerBike", 2f, 0.8f).gameObject);
	}

	static GameObject TestTerrainGenerate()
	{
		MainCamera();
		GameObject ctrl = Obj("TestTerrainGenerate");
		cTestTerrainGenerate test = ctrl.AddComponent<cTestTerrainGenerate>();
		test.m_terrain = Add<Ferr2DT_PathTerrain>("Terrain");
		test.m_explosionPrefab = Load("Misc/FX_Explode");
		return ctrl;
	}
}
