/*
 * Drives the bike game end to end through Play and Host. Each test starts a scene and sends
 * commands, either button handler names such as onStartGame or key holds and releases such as hold
 * W. It then advances time with Wait and checks objects by hierarchy path, cBikeGlobal's static
 * fields, and text written to Play.log. The tests share that static state and the process's
 * current directory, and one of them rewrites a shipped level file, restoring it in a finally
 * block.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BikeGameTests
{
	/// <summary>
	/// The level number, bike index and generate flag go into static fields after Play.Start and
	/// before Load, so GenerateLevel starts with them; the short wait runs the scene briefly before
	/// anything is checked.
	/// </summary>
	static Host Level(int level, bool generate = false)
	{
		Host host = Play.Start();
		cBikeGlobal.m_isGenerateLevel = generate;
		cBikeGlobal.m_currentLevel = level;
		cBikeGlobal.m_curBikeIndex = 0;
		host.Load("GenerateLevel");
		host.Wait(0.1f);
		return host;
	}

	static GameObject Bike() { return GameObject.Find("Player Car"); }

	[Fact]
	public void MenuOpensMissionsGarageAndHelpAndExits()
	{
		Host host = Play.Start("Menu");
		// With progress 22 the newest open level is expected to be 23, which is stage 2's button
		// 03 (stage 2 counts from 21). So stage 2 shows first, and button 04 stays hidden.
		cBikeGlobal.saveProgress(22);
		host.Command("onStartGame");
		Assert.True(Play.Active("Menu/Missions/Stage2"));
		Assert.False(Play.Active("Menu/Missions/Stage1"));
		Assert.True(Play.Active("Menu/Missions/Stage2/Levels/03/Button"));
		Assert.False(Play.Active("Menu/Missions/Stage2/Levels/04/Button"));
		host.Command("onStage 1");
		Assert.True(Play.Active("Menu/Missions/Stage1/Levels/20/Button"));
		// Index 2 shows as Bike3, so the garage names are one-based: onSelectBike 5 gives index 4
		// and unchecks Bike3.
		cBikeGlobal.m_curBikeIndex = 2;
		host.Command("onGarage");
		Assert.False(Play.Active("Menu/Garage/Bike6/Lock"));
		Assert.True(Play.Active("Menu/Garage/Bike7/Lock"));
		Assert.True(GameObject.Find("Menu/Garage/Bike3/Button").GetComponent<UICheckbox>().isChecked);
		host.Command("onSelectBike 5");
		Assert.Equal(4, cBikeGlobal.m_curBikeIndex);
		Assert.False(GameObject.Find("Menu/Garage/Bike3/Button").GetComponent<UICheckbox>().isChecked);
		host.Command("onBackToMainMenu");
		Assert.True(Play.Active("Menu/Main"));
		Assert.False(Play.Active("Menu/Garage"));
		host.Command("onHelpContinue");
		Assert.True(Play.Active("Menu/Missions"));
		host.Command("onExit");
		Assert.Contains(cBikeGlobal.m_url, Play.log.ToString());
		Assert.True(host.isOver);
	}

	[Fact]
	public void TheFirstLevelOpensHelpFirstAndOtherLevelsPlayAtOnce()
	{
		Host host = Play.Start("Menu");
		host.Command("onStartGame");
		host.Command("onStartLevel 01");
		Assert.True(Play.Active("Menu/Help"));
		host.Command("onHelpExit");
		Assert.Equal(1, cBikeGlobal.m_currentLevel);
		Assert.NotNull(host.controller.GetComponent<cTestTerrainGenerate2>());
		host.Load("Menu");
		host.Command("onStage 2");
		host.Command("onStartLevel 05");
		// Stage 2, button 05 maps to (2 - 1) * 20 + 5 = 25, and without a help screen the load
		// shows up in the log after a short wait.
		Assert.Equal(25, cBikeGlobal.m_currentLevel);
		host.Wait(0.1f);
		Assert.Contains("LOAD LEVEL: level25", Play.log.ToString());
	}

	[Fact]
	public void TheBikeLandsAndDrivesThroughTheLoadedLevel()
	{
		Host host = null;
		// Loading runs inside Play.CommaDecimals, and values such as the Finish height of -6.6
		// must still come through exactly.
		Play.CommaDecimals(() => host = Level(2));
		Assert.Equal(-6.6f, GameObject.Find("Finish").transform.position.y);
		Assert.Single(GameObject.Find("Obstacles").GetComponentsInChildren<BoxCollider2D>());
		Assert.Equal(3, GameObject.Find("Decorations").transform.childCount);
		Assert.Equal(10, GameObject.Find("Terrain").GetComponent<EdgeCollider2D>().points.Length);
		Assert.Equal("music3", GameObject.Find("Music").GetComponent<AudioSource>().clip.name);
		Assert.Equal("b1_0010", Bike().GetComponentInChildren<SpriteRenderer>().sprite.name);
		host.Wait(1.5f);
		AudioSource ram = host.controller.GetComponent<AudioSource>();
		Assert.True(ram.isPlaying);
		Assert.True(Bike().GetComponent<CarController2D>().IsGrounded);
		float startX = Bike().transform.position.x;
		// Three seconds of W must carry the bike over 10 units; precision 1 compares bike and
		// camera x after rounding both to one decimal place.
		host.Command("hold W");
		host.Wait(3f);
		Assert.True(Bike().transform.position.x > startX + 10);
		Assert.Equal(Bike().transform.position.x, Camera.main.transform.position.x, 1);
		Assert.True(GameObject.Find("GUI/Progress").GetComponent<UISlider>().sliderValue > 0.05f);
		Assert.True(GameObject.Find("BikeEngineSound/Engine").GetComponent<AudioSource>().pitch > 1.3f);
		Assert.Equal(10f, GameObject.Find("DustBack").GetComponent<ParticleSystem>().emissionRate);
		// After 0.1 + 1.5 + 3 = 4.6 seconds of waiting, the time label is expected to read 4.
		Assert.Equal("4", GameObject.Find("GUI/Time").GetComponent<UILabel>().text);
		host.Command("release W");
	}

	[Fact]
	public void FinishingShowsTheNewBikeSavesProgressAndReturnsToMissions()
	{
		Host host = Level(3);
		Bike().transform.position = GameObject.Find("Finish").transform.position + new Vector3(0, 1, 0);
		host.Wait(0.2f);
		Assert.True(Play.Active("GUI/LevelDone"));
		Assert.True(Play.Active("GUI/NewBike2"));
		Assert.Equal(1, cBikeGlobal.m_curBikeIndex);
		host.Command("hold Space");
		host.Command("release Space");
		Assert.Equal(3, cBikeGlobal.loadProgress());
		Assert.Contains("Analytics event: level3 levelNumber=3", Play.log.ToString());
		Assert.True(Play.Active("Menu/Missions"));

		host = Level(20);
		// Progress 30 is saved after level 20 loads, so finishing level 20 must leave the higher
		// value rather than write 20.
		cBikeGlobal.saveProgress(30);
		Bike().transform.position = GameObject.Find("Finish").transform.position + new Vector3(0, 1, 0);
		host.Wait(0.2f);
		Assert.True(Play.Active("GUI/StageDone"));
		host.Command("onLevelDone");
		Assert.Equal(30, cBikeGlobal.loadProgress());
	}

	[Fact]
	public void SomethingOnTheHeadOrTurningOverKillsTheBikeAndSpacePlaysAgain()
	{
		Host host = Level(4);
		host.Wait(1.5f);
		GameObject rock = new GameObject("Rock");
		rock.AddComponent<BoxCollider2D>();
		// A collider placed on the Head after landing kills the bike; the fail screen is expected
		// between 0.3 and 0.7 seconds later, not at once.
		rock.transform.position = GameObject.Find("Head").transform.position;
		host.Wait(0.3f);
		Assert.False(Play.Active("GUI/LevelFail"));
		host.Wait(0.4f);
		Assert.True(Bike().GetComponent<CarController2D>().m_isDead);
		Assert.True(Play.Active("GUI/LevelFail"));
		host.Command("hold Space");
		Assert.Contains("Analytics event: levelFail_40lvl levelNumber=4", Play.log.ToString());
		Assert.Null(GameObject.Find("Rock"));
		host.Command("release Space");
		// Holding A should turn the bike over: alive after 0.5 seconds, dead by 1.5, which logs a
		// second failure event on Space.
		host.Command("hold A");
		host.Wait(0.5f);
		Assert.False(Bike().GetComponent<CarController2D>().m_isDead);
		host.Wait(1f);
		Assert.True(Bike().GetComponent<CarController2D>().m_isDead);
		host.Command("hold Space");
		Assert.Equal(2, Regex.Matches(Play.log.ToString(), "levelFail_40lvl").Count);
	}

	[Fact]
	public void PauseRestartMenuAndEscape()
	{
		Host host = Level(6);
		host.Command("onPause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Active("GUI/Pause"));
		host.Command("onResume");
		Assert.Equal(1f, Time.timeScale);
		host.Command("onRestart");
		Assert.Contains("Loading scene GenerateLevel", Play.log.ToString());
		host.Command("onMainMenu");
		Assert.True(Play.Active("Menu/Main"));
		host = Level(6);
		host.Command("hold Escape");
		Assert.True(host.isOver);
		Assert.Contains(cBikeGlobal.m_url, Play.log.ToString());
	}

	[Fact]
	public void AGeneratedLevelIsSavedWithOAndLoadsBackTheSame()
	{
		string shipped = Path.Combine(System.AppContext.BaseDirectory, "Resources", "LevelsXml", "level5.xml");
		string original = File.ReadAllText(shipped);
		string cwd = Directory.GetCurrentDirectory();
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(dir, "LevelsXml"));
		try
		{
			// Working from a temporary directory makes the O key's save land in dir/LevelsXml
			// rather than in the output folder.
			Directory.SetCurrentDirectory(dir);
			Host host = null;
			Play.CommaDecimals(() => host = Level(5, true));
			Transform decor = GameObject.Find("Decorations").transform;
			Assert.Contains(decor.Cast<Transform>(), t => t.name == "EyeCandies/Windmill(Clone)");
			Assert.True(GameObject.Find("Obstacles").transform.childCount > 0);
			Assert.True(GameObject.Find("Physics Objects").transform.childCount > 0);
			int decorations = decor.childCount, obstacles = GameObject.Find("Obstacles").transform.childCount;
			int points = GameObject.Find("Terrain").GetComponent<EdgeCollider2D>().points.Length;
			Vector3 finish = GameObject.Find("Finish").transform.position;
			// The saved file is copied over the shipped level5.xml, so the next Level(5), loaded
			// without generating, reads it back; every count and the Finish position must then
			// match.
			Play.CommaDecimals(() => host.Command("hold O"));
			File.Copy(Path.Combine(dir, "LevelsXml", "level5.xml"), shipped, true);
			Level(5);
			Assert.Equal(decorations, GameObject.Find("Decorations").transform.childCount);
			Assert.Equal(obstacles, GameObject.Find("Obstacles").transform.childCount);
			Assert.Equal(points, GameObject.Find("Terrain").GetComponent<EdgeCollider2D>().points.Length);
			Assert.Equal(finish, GameObject.Find("Finish").transform.position);
		}
		finally
		{
			Directory.SetCurrentDirectory(cwd);
			File.WriteAllText(shipped, original);
		}
	}

	[Fact]
	public void DifficultyIsClampedToLevelsOneToForty()
	{
		cTestTerrainGenerate2 level = new GameObject("Level").AddComponent<cTestTerrainGenerate2>();
		// The method is non-public, so reflection reaches it; -3 should act as level 1 (length
		// 250, 3 segments) and 99 as level 40 (length 1250, angle 30, 30 segments).
		System.Reflection.MethodInfo create = typeof(cTestTerrainGenerate2).GetMethod("createDifficultyObject", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		cDifficulty low = (cDifficulty)create.Invoke(level, new object[] { -3 });
		cDifficulty high = (cDifficulty)create.Invoke(level, new object[] { 99 });
		Assert.Equal(250f, low.levelLength, 2);
		Assert.Equal(3, low.maxObstSegments);
		Assert.Equal(1250f, high.levelLength, 2);
		Assert.Equal(30f, high.ang, 2);
		Assert.Equal(30, high.maxObstSegments);
	}

	[Fact]
	public void WeightedChoicesFollowTheWeights()
	{
		GameObject a = new GameObject("A"), b = new GameObject("B");
		// A's weight is left unset and B's is 3; the accepted 2800–3200 range centres on 3000,
		// three quarters of 4000 draws, as an unset weight of 1 would give.
		cDecorationsPack decor = new cDecorationsPack { m_decor = new cDecoration[] { new cDecoration { m_prefab = a }, new cDecoration { m_prefab = b, m_weight = 3f } } };
		decor.init();
		cPhysicObjectPack physics = new cPhysicObjectPack { m_objs = new cPhysicObject[] { new cPhysicObject { m_prefab = a, m_weight = 0f }, new cPhysicObject { m_prefab = b } } };
		physics.init();
		int decorB = 0;
		for (int i = 0; i < 4000; i++)
		{
			if (decor.getRandomDecoration().m_prefab == b) decorB++;
			Assert.Same(b, physics.getRandomObject().m_prefab);
		}
		Assert.InRange(decorB, 2800, 3200);
	}
}
