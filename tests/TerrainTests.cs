/*
 * The tests run the TestTerrainGenerate scene and the path generator directly. They check the
 * shape of the generated ground, the obstacles laid on it and where the car is placed. They also
 * drive the debug keys that regenerate, respawn, swap the vehicle and move the camera. A private
 * method is called through reflection to check how obstacles are filtered by edge length.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TerrainTests
{
	[Fact]
	public void TheTestSceneLaysAPathWithObstaclesAndPutsTheCarOnIt()
	{
		Host host = Play.Start("TestTerrainGenerate");
		host.Wait(0.1f);
		List<Vector2> raw = GameObject.Find("Terrain").GetComponent<Ferr2DT_PathTerrain>().Path.GetVertsRaw();
		// Both ends of the path sit at the same height, the first edge is vertical, and every x
		// after it strictly increases.
		Assert.Equal(raw[0].y, raw[raw.Count - 1].y);
		Assert.Equal(raw[1].x, raw[0].x);
		for (int i = 2; i < raw.Count - 1; i++) Assert.True(raw[i].x > raw[i - 1].x);
		Transform obstacles = GameObject.Find("Objects Container").transform;
		Assert.True(obstacles.childCount > 0);
		Assert.Contains(obstacles.Cast<Transform>(), t => t.name == "Crate(Clone)" && t.localScale.x == 2f || t.name == "Plank(Clone)");
		GameObject car = GameObject.Find("PlayerCarGenLevel(Clone)");
		// The car is spawned 5 units to the right of the vertical first edge.
		Assert.Equal(raw[1].x + 5f, car.transform.position.x, 2);

		// Alpha2 regenerates the level, and the old car and the obstacle container are destroyed
		// at once.
		host.Command("hold Alpha2");
		host.Command("release Alpha2");
		Assert.True(car == null);
		Assert.True(obstacles == null);
		car = GameObject.Find("PlayerCarGenLevel(Clone)");
		Vector3 pos = car.transform.position;
		// R respawns the car 5 units further along x than where it stood.
		host.Command("hold R");
		host.Command("release R");
		Assert.True(car == null);
		car = GameObject.Find("PlayerCarGenLevel(Clone)");
		Assert.Equal(pos.x + 5f, car.transform.position.x, 1);
		host.Command("hold V");
		host.Command("release V");
		car = GameObject.Find("PlayerBike(Clone)");
		Assert.NotNull(car);
		host.Command("hold C");
		host.Command("release C");
		Assert.Equal(new Vector3(500, 500, -675).ToString(), Camera.main.transform.position.ToString());
		host.Command("hold D");
		host.Wait(1.5f);
		// Holding D for 1.5 s kills the bike: its Dead child turns on and exactly one explosion is
		// spawned.
		Assert.True(car.transform.Find("Dead").gameObject.activeSelf);
		Assert.Single(Engine.objects, o => o.name == "FX_Explode(Clone)");
		host.Command("release D");
		host.Command("hold R");
		host.Command("release R");
		car = GameObject.Find("PlayerBike(Clone)");
		// With the Dead child removed, a second death must still spawn an explosion, so two exist
		// in the end.
		Object.DestroyImmediate(car.transform.Find("Dead").gameObject);
		host.Command("hold D");
		host.Wait(1.5f);
		Assert.Equal(2, Engine.objects.Count(o => o.name == "FX_Explode(Clone)"));
	}

	[Fact]
	public void GeneratedPathsStayInsideTheirArea()
	{
		foreach (string type in new string[] { "straight", "up", "down" })
			for (int n = 0; n < 20; n++)
			{
				cPathGenerator01 generator = new cPathGenerator01();
				generator.generate(type);
				// Every run of each type starts at (0, 500) and keeps all vertices inside the 1000
				// by 1000 area.
				Assert.Equal(new Vector2(0, 500).ToString(), generator.vertex[0].ToString());
				Assert.All(generator.vertex, v => Assert.True(v.x >= 0 && v.x < 1000 && v.y >= 0 && v.y < 1000));
			}
	}

	[Fact]
	public void ObstaclesAreFilteredByDifficultyAndEdgeLength()
	{
		Host host = Play.Start("TestTerrainGenerate");
		host.Wait(0.1f);
		cTestTerrainGenerate test = host.controller.GetComponent<cTestTerrainGenerate>();
		System.Reflection.MethodInfo lists = typeof(cTestTerrainGenerate).GetMethod("createListsOfPossibleObstaclesForGivenEdge", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		// The third argument is the out parameter, and Invoke writes the filled dictionary back
		// into args[2].
		object[] args = { new Vector2(0, 0), new Vector2(10, 0), null };
		// A 10-unit edge allows 2 obstacles and leaves the middle group empty. A 30-unit edge
		// allows 5, with only log on slope-left.
		Assert.Equal(2, lists.Invoke(test, args));
		Assert.Empty(((Dictionary<string, cObstaclesGroup>)args[2])["middle"].m_obstacles);
		args = new object[] { new Vector2(0, 0), new Vector2(30, 0), null };
		Assert.Equal(5, lists.Invoke(test, args));
		Assert.Equal(new string[] { "log" }, ((Dictionary<string, cObstaclesGroup>)args[2])["slope-left"].m_obstacles.Select(o => o.name));
		// The loader must read the scale 1.5 even where the locale writes decimals with a comma.
		Play.CommaDecimals(() => Assert.Equal(1.5f, new cObstaclesLoader().load()["slope-left"].m_obstacles[1].scale.x));
	}
}
