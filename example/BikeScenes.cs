/*
 * Builds the bike game's Menu and GenerateLevel scenes and registers the bike assets. BikeAssets
 * stores sprites, obstacles and the Bike car under Resources paths. GenerateLevel fills a
 * cTestTerrainGenerate2 with packs pointing back at those prefabs, which that script instantiates
 * along the generated track or reloads by name from a saved level.
 */
using UnityEngine;

/// <summary>The bike trials game's scenes: Menu and GenerateLevel.</summary>
public static partial class Scenes
{
	static GameObject Menu()
	{
		MainCamera();
		GameObject ctrl = Obj("Menu");
		cMenu menu = ctrl.AddComponent<cMenu>();
		menu.m_menus = new GameObject[] { Obj("Main", ctrl), Obj("Garage", ctrl), Obj("Missions", ctrl), Obj("Help", ctrl) };
		menu.m_champStages = new GameObject[2];
		// Two stages of 20 level buttons each, named 01 to 20 under StageN/Levels, all targeting
		// the controller.
		for (int s = 0; s < 2; s++)
		{
			menu.m_champStages[s] = Obj("Stage" + (s + 1), menu.m_menus[2]);
			GameObject levels = Obj("Levels", menu.m_champStages[s]);
			for (int level = 1; level <= 20; level++)
				Add<cButtonLevel>("Button", Obj(level.ToString("00"), levels)).m_target = ctrl;
		}
		menu.m_bikesObjs = new GameObject[9];
		// Nine bike slots, Bike1 to Bike9. Each has a Lock and a checkbox button that calls
		// onSelectBike on the controller with its number as a string, for example "3" for Bike3.
		for (int i = 0; i < 9; i++)
		{
			menu.m_bikesObjs[i] = Obj("Bike" + (i + 1), menu.m_menus[1]);
			Obj("Lock", menu.m_bikesObjs[i]);
			cButton button = Add<cButton>("Button", menu.m_bikesObjs[i]);
			button.gameObject.AddComponent<UICheckbox>();
			button.m_target = ctrl;
			button.m_functionName = "onSelectBike";
			button.m_value = "" + (i + 1);
		}
		return ctrl;
	}

	static void Obstacle(string name, float width, float height)
	{
		GameObject go = Sprite(name);
		// Centering the box at (width/2, height/2) puts the object's origin at its bottom-left
		// corner. generateObstacles places an obstacle at the ground point under its start and
		// takes its width from the collider's bounds, so a Log covers the 2 units to the right of
		// that point.
		Box(go, width, height).center = new Vector2(width / 2, height / 2);
		Prefab("Worlds/" + name, go);
	}

	static cDecoration Decoration(string name, float weight)
	{
		return new cDecoration { m_prefab = Load("Worlds/#Decorations/" + name), m_weight = weight, m_angMin = -5, m_angMax = 5, m_scaleMin = 0.8f, m_scaleMax = 1.2f };
	}

	static cObstaclesPack Obstacles(params string[] names)
	{
		cObstaclesPack pack = new cObstaclesPack();
		pack.m_obstacles = new cObstacles[names.Length];
		for (int i = 0; i < names.Length; i++) pack.m_obstacles[i] = new cObstacles { prefab = Load("Worlds/" + names[i]), name = names[i] };
		return pack;
	}

	static void BikeAssets()
	{
		// The Windmill path keeps EyeCandies/ while its sprite name drops it. generateDecorations
		// renames the eye-candy instance to EyeCandies/ plus its name, so the name saveLevel
		// writes leads loadLevel back here.
		foreach (string name in new string[] { "Bush", "Tree", "Rock", "EyeCandies/Windmill" }) Prefab("Worlds/#Decorations/" + name, Sprite(name.Replace("EyeCandies/", "")));
		foreach (string name in new string[] { "Tire", "Barrel" }) Prefab("Worlds/" + name, Sprite(name));
		Obstacle("Log", 2f, 0.5f);
		Obstacle("Plank", 3f, 0.3f);
		Obstacle("Board", 2f, 0.3f);
		Obstacle("Crate", 1f, 0.5f);

		CarController2D car = Car("Bike", 2f, 0.8f);
		GameObject bike = car.gameObject;
		cBikeDustCtrl dust = bike.AddComponent<cBikeDustCtrl>();
		dust.m_particleLayerName = "Particles";
		dust.m_psBackWheel = new ParticleSystem[] { Add<ParticleSystem>("DustBack", car.BackWheel.gameObject) };
		dust.m_psFrontWheel = new ParticleSystem[] { Add<ParticleSystem>("DustFront", car.FrontWheel.gameObject) };
		dust.m_psBackWheel[0].gameObject.AddComponent<Renderer>();
		dust.m_psFrontWheel[0].gameObject.AddComponent<Renderer>();
		dust.m_minSpeedBW = dust.m_minSpeedFW = 1f;
		dust.m_maxSpeedBW = dust.m_maxSpeedFW = 20f;
		Sprite("Sprite", bike).AddComponent<cBikeAnim>();
		GameObject head = Obj("Head", new Vector3(0, 1.2f, 0), bike);
		Box(head, 0.5f, 0.5f, true);
		head.AddComponent<cDeathTrigger>();
		Prefab("Bike", bike);
		// One 64 by 64 texture per frame for each of the nine bikes, frames 00 to 20, for example
		// Bikes/b3/b3_0007.
		for (int b = 1; b <= 9; b++)
			for (int f = 0; f <= 20; f++)
				Resources.Register("Bikes/b" + b + "/b" + b + "_00" + f.ToString("00"), new Texture2D(64, 64));
	}

	static GameObject GenerateLevel()
	{
		MainCamera();
		Add<cEffectsList>("Effects");
		cGameMusic music = Add<cGameMusic>("Music");
		music.m_clips = Clips("music", 3);
		music.m_source = music.gameObject.AddComponent<AudioSource>();
		cBikeEngineSoundCtrl engine = Add<cBikeEngineSoundCtrl>("BikeEngineSound");
		engine.m_gasSounds = Clips("gas", 2);
		engine.m_gasSource = Add<AudioSource>("Gas", engine.gameObject);
		engine.m_engineSource = Add<AudioSource>("Engine", engine.gameObject);

		GameObject ctrl = Obj("GenerateLevel");
		cTestTerrainGenerate2 level = ctrl.AddComponent<cTestTerrainGenerate2>();
		level.m_terrain = Add<Ferr2DT_PathTerrain>("Terrain");
		level.m_background = Sprite("Background");
		level.m_start = Sprite("Start");
		level.m_finish = Sprite("Finish");
		// The trigger is 1 wide and 10 tall and centered 5 up, so it stands upright on the ground
		// point where Start places m_finish.
		Box(level.m_finish, 1f, 10f, true).center = new Vector2(0, 5f);
		level.m_finish.AddComponent<cFinishTrigger>();
		level.m_tintColors = new Color[] { new Color(0.9f, 0.8f, 0.7f), new Color(0.7f, 0.8f, 0.9f) };
		// isEyeCandyLevel matches m_level against the current level, so only generated level 5
		// gets a flat 20-unit stretch halfway along, with the windmill on it.
		level.m_eyeCandies = new cEyeCandy[] { new cEyeCandy { m_level = 5, m_prefab = Load("Worlds/#Decorations/EyeCandies/Windmill") } };
		level.m_physicsObjects = new cPhysicObjectPack { m_minDist = 30f, m_maxDist = 60f, m_objs = new cPhysicObject[] {
			new cPhysicObject { m_prefab = Load("Worlds/Tire") },
			new cPhysicObject { m_prefab = Load("Worlds/Barrel"), m_weight = 2f } } };
		level.m_inFrontDecors = new cDecorationsPack { m_decor = new cDecoration[] { Decoration("Bush", 1f), Decoration("Tree", 3f) }, m_decorMin = 8f, m_decorMax = 15f };
		level.m_behindDecors = new cDecorationsPack { m_decor = new cDecoration[] { Decoration("Rock", 1f) }, m_decorMin = 10f, m_decorMax = 20f, m_zOrder = -5, m_PosDelta = new Vector3(0, 0, 1) };
		level.m_slopesObstacles = Obstacles("Log");
		// generateObstacles keeps drawing a middle index until it differs from the previous one,
		// so this pack holds two entries.
		level.m_middleObstacles = Obstacles("Plank", "Board");
		level.m_singleObstacles = Obstacles("Crate");

		GameObject gui = Obj("GUI");
		level.m_progressBar = Add<UISlider>("Progress", gui);
		level.m_timeLabel = Add<UILabel>("Time", gui);
		level.m_guiLevelDone = Obj("LevelDone", gui);
		level.m_guiLevelFail = Obj("LevelFail", gui);
		level.m_guiStageDone = Obj("StageDone", gui, false);
		level.m_guiPause = Obj("Pause", gui);
		level.m_guiBikes = new GameObject[8];
		// Eight hidden panels, NewBike2 to NewBike9. Update shows m_guiBikes[i] for the index that
		// isOpenBike returns, so index 0 is NewBike2.
		for (int i = 0; i < 8; i++) level.m_guiBikes[i] = Obj("NewBike" + (i + 2), gui, false);
		// Update plays one of ram1 to ram3 when the bike lands after at least 0.15 s in the air.
		level.m_ramSounds = Clips("ram", 3);
		return ctrl;
	}
}
