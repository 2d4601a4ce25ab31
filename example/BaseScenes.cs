/*
 * Builds the truck game's MainMenu, Base and Game scenes and registers the truck assets. Each
 * scene builder creates a camera and a controller object that carries the scene's script, fills
 * that script's fields with named children, and returns the controller. Game gets its tiles'
 * neighbours, bonuses and wreck through Load, so TruckAssets must have registered those paths
 * first. Base reads cGlobal.m_buldings only after cGlobal.init.
 */
using UnityEngine;

/// <summary>The truck game's scenes: MainMenu, Base and Game.</summary>
public static partial class Scenes
{
	static GameObject MainMenu()
	{
		MainCamera();
		GameObject ctrl = Obj("MainMenu");
		cMainMenu menu = ctrl.AddComponent<cMainMenu>();
		menu.m_mainMenuObj = Obj("Main", ctrl);
		menu.m_profileObj = Obj("Profiles", ctrl);
		menu.m_profilesCheckbox = new UICheckbox[8];
		menu.m_profilesLabels = new UILabel[8];
		// Eight profile slots, Profile1 to Profile8. Each is a checkbox that reports to the
		// controller and has its own Label child, so m_profilesCheckbox[i] pairs with
		// m_profilesLabels[i].
		for (int i = 0; i < 8; i++)
		{
			menu.m_profilesCheckbox[i] = Add<UICheckbox>("Profile" + (i + 1), menu.m_profileObj);
			menu.m_profilesCheckbox[i].eventReceiver = ctrl;
			menu.m_profilesLabels[i] = Add<UILabel>("Label", menu.m_profilesCheckbox[i].gameObject);
		}
		menu.m_inputField = Add<UIInput>("Input", menu.m_profileObj);
		menu.m_continueButtonObject = Obj("Continue", menu.m_profileObj);
		menu.m_deleteButtonObject = Obj("Delete", menu.m_profileObj);
		menu.m_createButtonObject = Obj("Create", menu.m_profileObj);
		return ctrl;
	}

	static GameObject Base()
	{
		MainCamera();
		cGlobal.init();
		GameObject ctrl = Obj("Base");
		cBase b = ctrl.AddComponent<cBase>();
		b.m_baseObj = Obj("Main", ctrl);
		b.m_missionObj = Obj("Mission", ctrl);
		b.m_baseStructure = Obj("Structure", ctrl);
		b.m_helpAfterFirstLevel = Obj("HelpAfterFirstLevel", ctrl, false);
		b.m_dialogWin = Obj("Dialog", ctrl, false);
		b.m_dialogLabel = Add<UILabel>("Label", b.m_dialogWin);
		b.m_resLabel = Add<UILabel>("Resources", ctrl);
		b.m_progressBar = Add<UISlider>("Victory", ctrl);
		b.m_buildingDescLabel = Add<UILabel>("Label", Obj("Description", ctrl));
		// Building icons are laid out by a grid with cells 100 units wide, placed 208 units left
		// of the controller.
		b.m_buildingsPanel = Add<UIGrid>("Panel", ctrl);
		b.m_buildingsPanel.cellWidth = 100f;
		b.m_buildingsPanel.transform.localPosition = new Vector3(-208f, 0, 0);
		// For each building, a hidden sprite goes under Structure and an icon goes under the panel
		// with Butt, Lock and Price children. Both are named by the building's spriteName.
		foreach (cBuilding building in cGlobal.m_buldings.Values)
		{
			Sprite(building.spriteName, b.m_baseStructure).SetActive(false);
			GameObject icon = Obj(building.spriteName, b.m_buildingsPanel.gameObject);
			Obj("Butt", icon);
			Obj("Lock", icon);
			Add<UILabel>("Price", icon);
		}
		return ctrl;
	}

	/// <summary>
	/// A road section prefab stored under Sections/name. Its edge collider runs from (0,0) to
	/// (10,height), then flat to (20,height), and a Pivot child marks that end. With Hill's height
	/// of 3, the first 10 units climb 3.
	/// </summary>
	static void Tile(string name, float height)
	{
		GameObject tile = Obj(name);
		tile.AddComponent<EdgeCollider2D>().points = new Vector2[] { new Vector2(0, 0), new Vector2(10, height), new Vector2(20, height) };
		Obj("Pivot", new Vector3(20, height, 0), tile);
		Prefab("Sections/" + name, tile);
	}

	/// <summary>
	/// A 1 by 1 trigger sprite whose cBonus type the callers set to 0 for Resource, 1 for humans
	/// and 2 for zombies.
	/// </summary>
	static GameObject Bonus(string name, int type)
	{
		GameObject bonus = Sprite(name);
		Box(bonus, 1f, 1f, true);
		bonus.AddComponent<cBonus>().m_bonusType = type;
		return bonus;
	}

	static GameObject Zombie(string name)
	{
		GameObject zombie = Bonus(name, 2);
		zombie.AddComponent<cZombieWalk>();
		Add<Animation>("Body", zombie).AddClip(new AnimationClip(), "Walk");
		return zombie;
	}

	static void TruckAssets()
	{
		foreach (string name in new string[] { "Road", "Field", "Bridge", "Begin", "End" }) Tile(name, 0f);
		Tile("Hill", 3f);
		Tile("Ramp", 2f);
		foreach (string name in new string[] { "FX_BloodSmash", "FX_Explode", "FX_Resousces", "FX_Human" }) Prefab("Misc/" + name, Obj(name));
		GameObject resource = Bonus("Resource", 0);
		for (int i = 1; i <= 3; i++) Sprite("Ico" + i, resource).SetActive(false);
		Prefab("Bonuses/Resource", resource);
		Prefab("Bonuses/Human1", Bonus("Human1", 1));
		Prefab("Bonuses/Human2", Bonus("Human2", 1));
		Prefab("Bonuses/Zombie1", Zombie("Zombie1"));
		Prefab("Bonuses/Zombie2", Zombie("Zombie2"));
		GameObject wreck = Sprite("Wreck");
		// The 3 by 1.5 box is centered 1.25 down, so it spans y = -2 to -0.5 of the sprite's
		// origin.
		Box(wreck, 3f, 1.5f).center = new Vector2(0, -1.25f);
		Prefab("Cars/Wreck", wreck);
	}

	static GameObject Game()
	{
		MainCamera();
		Add<cEffectsList>("Effects");

		GameObject ctrl = Obj("Game");
		cGame game = ctrl.AddComponent<cGame>();
		game.m_tileContainer = Obj("Tiles");
		game.m_car = Car("Truck", 3f, 1.2f).gameObject;
		game.m_car.transform.position = new Vector3(5, 2, 0);

		game.m_gameGUIObj = Obj("GUI");
		game.m_winPause = Obj("Pause", game.m_gameGUIObj);
		game.m_winLevelDone = Obj("LevelDone", game.m_gameGUIObj);
		// Fail, Help and Dialog start hidden, while Pause and LevelDone start active.
		game.m_winFail = Obj("Fail", game.m_gameGUIObj, false);
		game.m_helpWin = Obj("Help", game.m_gameGUIObj, false);
		game.m_dialogWin = Obj("Dialog", game.m_gameGUIObj, false);
		game.m_resourcesLabel = Add<UILabel>("Resources", game.m_winLevelDone);
		game.m_humansLabel = Add<UILabel>("Humans", game.m_winLevelDone);
		game.m_zombiesLabel = Add<UILabel>("Zombies", game.m_winLevelDone);
		game.m_levelProgress = Add<UISlider>("Progress", game.m_gameGUIObj);

		game.m_bonusResources = Load("Bonuses/Resource");
		game.m_bonusHuman = new GameObject[] { Load("Bonuses/Human1"), Load("Bonuses/Human2") };
		game.m_bonusZombie = new GameObject[] { Load("Bonuses/Zombie1"), Load("Bonuses/Zombie2") };
		game.m_carsPrefabs = new GameObject[] { Load("Cars/Wreck") };
		return ctrl;
	}
}
