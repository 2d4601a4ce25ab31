/*
 * End-to-end tests of the truck game. Each test starts a fresh host, writes a profile through
 * WithProfile, loads a scene and drives it with named UI commands, held keys and simulated time.
 * Results are checked on scene objects found by path and on the profile read back from disk by
 * Saved. The number of completed levels decides the branches: a profile with none gets the game
 * and its help, while one with a level done goes to the base.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TruckGameTests
{
	/// <summary>
	/// cGlobal.init runs before the manager is made. The profile is saved to disk before the test
	/// loads any scene.
	/// </summary>
	static Host WithProfile(int levels, int resources, int victory, params string[] buildings)
	{
		Host host = Play.Start();
		cGlobal.init();
		cProfileManager manager = new cProfileManager();
		cProfile profile = manager.getCurrentProfile();
		profile.numLevelsCompleted = levels;
		profile.resources = resources;
		profile.victory = victory;
		foreach (string building in buildings) profile.buildings.AddLast(building);
		manager.save();
		return host;
	}

	/// <summary>
	/// A new manager is made on each call, so the profile comes from the saved file.
	/// </summary>
	static cProfile Saved() { return new cProfileManager().getCurrentProfile(); }

	static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	static cBonus[] Bonuses()
	{
		// Only the children of Tiles that carry a cBonus component are returned.
		return GameObject.Find("Tiles").transform.Cast<Transform>().Select(t => t.GetComponent<cBonus>()).Where(b => b != null).ToArray();
	}

	[Fact]
	public void MainMenuStartsTheGameOrTheBaseAndExitEndsTheProgram()
	{
		// With no completed level, Start opens the game. With one completed level it opens the
		// base.
		Host host = WithProfile(0, 0, 0);
		host.Load("MainMenu");
		host.Command("onStartGame");
		Assert.NotNull(host.controller.GetComponent<cGame>());
		host = WithProfile(1, 0, 0);
		host.Load("MainMenu");
		host.Command("onStartGame");
		Assert.NotNull(host.controller.GetComponent<cBase>());

		// Runs the example as a separate process and sends onExit, then show. The output must not
		// list the main menu, and the exit code must be non-zero.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll") + " MainMenu");
		start.RedirectStandardInput = start.RedirectStandardOutput = true;
		start.WorkingDirectory = Path.GetTempPath();
		using (Process example = Process.Start(start))
		{
			example.StandardInput.WriteLine("onExit");
			example.StandardInput.WriteLine("show");
			// The 60 s limit makes a process that keeps running fail the test instead of hanging
			// it.
			Assert.True(example.WaitForExit(60000));
			Assert.DoesNotContain("MainMenu/Main", example.StandardOutput.ReadToEnd());
			Assert.NotEqual(0, example.ExitCode);
		}
	}

	[Fact]
	public void ProfilesAreCreatedSelectedDeletedAndKept()
	{
		Host host = Play.Start("MainMenu");
		host.Command("onProfile");
		Assert.Equal("Player", Label("MainMenu/Profiles/Profile1/Label"));
		Assert.True(GameObject.Find("MainMenu/Profiles/Profile1").GetComponent<UICheckbox>().isChecked);
		// An empty name creates no second profile. A new name appears as Profile2, checked, and
		// the input text is reset.
		host.Command("type");
		host.Command("onCreateNewProfile");
		Assert.False(Play.Active("MainMenu/Profiles/Profile2"));
		host.Command("type Anna");
		host.Command("onCreateNewProfile");
		Assert.Equal("Anna", Label("MainMenu/Profiles/Profile2/Label"));
		Assert.True(GameObject.Find("MainMenu/Profiles/Profile2").GetComponent<UICheckbox>().isChecked);
		Assert.Equal("New Player Name", GameObject.Find("MainMenu/Profiles/Input").GetComponent<UIInput>().text);
		// Submitting a name that already exists adds no third row.
		host.Command("type Player");
		host.Command("onSubmitNewProfile");
		Assert.False(Play.Active("MainMenu/Profiles/Profile3"));
		host.Command("OnActivate1 true");
		Assert.Equal("Player", Saved().name);
		// Deleting the current Player moves Anna into the first row, and Continue leaves her saved
		// as the current profile.
		host.Command("onDeleteProfile");
		Assert.Equal("Anna", Label("MainMenu/Profiles/Profile1/Label"));
		Assert.False(Play.Active("MainMenu/Profiles/Profile2"));
		host.Command("onContinue");
		Assert.True(Play.Active("MainMenu/Main"));
		Assert.Equal("Anna", Saved().name);
	}

	[Fact]
	public void TheBaseShowsBuildsAndScrollsItsBuildings()
	{
		// With one level done, 120 resources and a storage, the storage is built and left off the
		// panel. The crane is locked, the wall is open, and the tower stays hidden until the wall
		// exists.
		Host host = WithProfile(1, 120, 0, "storage");
		host.Load("Base");
		host.Wait(0.1f);
		Assert.True(Play.Active("Base/Structure/storage"));
		Assert.Equal("120", Label("Base/Resources"));
		Assert.False(Play.Active("Base/Panel/storage"));
		Assert.True(Play.Active("Base/Panel/crane/Lock"));
		Assert.False(Play.Active("Base/Panel/tower"));
		Assert.False(Play.Active("Base/Panel/wall/Lock"));
		Assert.True(Play.Active("Base/HelpAfterFirstLevel"));
		host.Command("onHelpOk");
		Assert.Contains("Кетрин", Label("Base/Dialog/Label"));
		// The description is not shown at once when the pointer rests on an icon. It is present at
		// 0.4 s and hides when the pointer leaves.
		host.Command("onIconOver Base/Panel/wall/Butt");
		Assert.False(Play.Active("Base/Description"));
		host.Wait(0.4f);
		Assert.StartsWith("Стена\n", Label("Base/Description/Label"));
		host.Command("onIconOut Base/Panel/wall/Butt");
		Assert.False(Play.Active("Base/Description"));
		// Clicking the locked crane costs nothing. The wall takes 100 of the 120, leaving 20,
		// which is both shown and saved.
		host.Command("onIconClick Base/Panel/crane/Butt");
		Assert.Equal(120, Saved().resources);
		host.Command("onIconClick Base/Panel/wall/Butt");
		Assert.Equal("20", Label("Base/Resources"));
		Assert.True(Play.Active("Base/Structure/wall"));
		Assert.True(Play.Active("Base/Panel/tower"));
		Assert.StartsWith("Стена стоит", Label("Base/Dialog/Label"));
		Assert.Equal(20, Saved().resources);
		Assert.True(Saved().isBuilded("wall"));
		Transform panel = GameObject.Find("Base/Panel").transform;
		host.Command("onLeftPress");
		host.Wait(2f);
		// Scrolling left for 2 s stops at -208 - 100 - 100 / 3.5, about -336.57. Scrolling right
		// and releasing brings the panel back to -208.
		Assert.Equal(-208f - 100f - 100f / 3.5f, panel.localPosition.x, 2);
		host.Command("onRightPress");
		host.Wait(2f);
		host.Command("onScrollRelease");
		Assert.Equal(-208f, panel.localPosition.x, 2);
		host.Command("onMainMenu");
		Assert.NotNull(host.controller.GetComponent<cMainMenu>());

		// With two levels done, the base opens with a different dialog.
		host = WithProfile(2, 0, 0);
		host.Load("Base");
		host.Wait(0.1f);
		Assert.Contains("строительный кран", Label("Base/Dialog/Label"));
	}

	[Fact]
	public void MissionsStartTheGameWithTheirType()
	{
		Host host = WithProfile(1, 0, 0);
		host.Load("Base");
		host.Command("onMission");
		Assert.True(Play.Active("Base/Mission"));
		Assert.False(Play.Active("Base/Main"));
		host.Command("onCancelMission");
		Assert.True(Play.Active("Base/Main"));
		host.Command("onStartRescueMission");
		// Each start command sets the shared mission type, which is compared by reference.
		Assert.Same(cMissionType.missionResque, cGlobal.m_missionType);
		Assert.NotNull(host.controller.GetComponent<cGame>());
		host.Load("Base");
		host.Command("onStartHuntMission");
		Assert.Same(cMissionType.missionZombie, cGlobal.m_missionType);
		host.Load("Base");
		host.Command("onStartResourceMission");
		Assert.Same(cMissionType.missionResources, cGlobal.m_missionType);
	}

	[Fact]
	public void AMissionIsLaidDrivenAndPaid()
	{
		Host host = WithProfile(1, 5, 1990);
		// A fixed seed makes the laid tiles and bonuses the same on every run.
		UnityEngine.Random.seed = 3;
		cGlobal.m_missionType = cMissionType.missionResources;
		host.Load("Game");
		host.Wait(0.2f);
		string[] tiles = GameObject.Find("Tiles").transform.Cast<Transform>().Select(t => t.name).ToArray();
		// Expects 27 plain tiles besides wrecks and bonus objects, no Hill, and at least one
		// Wreck.
		Assert.Equal(2 + 25, tiles.Count(n => n.EndsWith("(Clone)") && !n.StartsWith("Wreck") && !n.Contains("Resource") && !n.Contains("Human") && !n.Contains("Zombie")));
		Assert.DoesNotContain("Hill(Clone)", tiles);
		Assert.Contains("Wreck(Clone)", tiles);
		Assert.NotEmpty(Bonuses());
		GameObject truck = GameObject.Find("Truck");
		host.Command("hold W");
		host.Wait(2f);
		// Two seconds of throttle move the truck past x = 10 and advance the progress bar.
		Assert.True(truck.transform.position.x > 10f);
		Assert.True(GameObject.Find("GUI/Progress").GetComponent<UISlider>().sliderValue > 0f);
		// P pauses the game with Time.timeScale at 0, and onResume sets it back to 1.
		host.Command("hold P");
		host.Command("release P");
		Assert.True(Play.Active("GUI/Pause"));
		Assert.Equal(0f, Time.timeScale);
		host.Command("onResume");
		Assert.Equal(1f, Time.timeScale);
		// Rewards are set by hand and all bonuses hidden, so no pickup changes them while the
		// truck, placed 1 unit short of m_endX, crosses the end.
		cGlobal.m_levelRewards.reset();
		cGlobal.m_levelRewards.resourcesCollected = 4;
		cGlobal.m_levelRewards.humanResued = 3;
		truck.transform.position = new Vector3(Play.Field<float>(host.controller.GetComponent<cGame>(), "m_endX") - 1f, 2f, 0);
		foreach (cBonus bonus in Bonuses()) bonus.gameObject.SetActive(false);
		host.Wait(0.5f);
		Assert.True(Play.Active("GUI/LevelDone"));
		// Four resources show as 40 and are added to the 5 already held, saving 45. Victory rises
		// from 1990 to 2000, and one more level counts as done.
		Assert.Equal("40", Label("GUI/LevelDone/Resources"));
		Assert.Equal("3", Label("GUI/LevelDone/Humans"));
		Assert.Equal(45, Saved().resources);
		Assert.Equal(2000, Saved().victory);
		Assert.Equal(2, Saved().numLevelsCompleted);
		host.Command("onLevelDone");
		Assert.NotNull(host.controller.GetComponent<cBase>());

		host = WithProfile(0, 0, 0);
		host.Load("Game");
		host.Wait(0.1f);
		// A new profile gets the help screen with time frozen, and onHelpOk resumes time and shows
		// the dialog.
		Assert.True(Play.Active("GUI/Help"));
		Assert.Equal(0f, Time.timeScale);
		host.Command("onHelpOk");
		Assert.True(Play.Active("GUI/Dialog"));
		Assert.Equal(1f, Time.timeScale);
		host.Command("onCancelMission");
		Assert.NotNull(host.controller.GetComponent<cBase>());
		host.Load("Game");
		host.Command("onMainMenu");
		Assert.NotNull(host.controller.GetComponent<cMainMenu>());
	}

	[Fact]
	public void BonusesAreTakenAndCountedZombiesWalkAndTheTruckDiesUpsideDown()
	{
		Host host = WithProfile(0, 0, 0);
		cGlobal.m_missionType = cMissionType.missionZombie;
		host.Load("Game");
		host.Command("onHelpOk");
		host.Wait(0.2f);
		GameObject truck = GameObject.Find("Truck");
		// the zombie farthest from the truck, which stands still, so that they never meet by chance
		cBonus zombie = Bonuses().Where(b => b.m_bonusType == 2).OrderBy(b => Mathf.Abs(b.transform.position.x - truck.transform.position.x)).Last();
		float x = zombie.transform.position.x;
		float scale = zombie.transform.localScale.x;
		// After 1 s the zombie has moved. After 4.5 s more its x scale is negated, which shows it
		// has turned round.
		host.Wait(1f);
		Assert.NotEqual(x, zombie.transform.position.x);
		host.Wait(4.5f);
		Assert.Equal(-scale, zombie.transform.localScale.x);
		int killed = cGlobal.m_levelRewards.zombieKilled;
		// Once placed on the truck, the zombie is taken: it is hidden, counted once, and a blood
		// splash is spawned.
		zombie.transform.position = truck.transform.position;
		host.Wait(0.1f);
		Assert.False(zombie.gameObject.activeSelf);
		Assert.Equal(killed + 1, cGlobal.m_levelRewards.zombieKilled);
		Assert.NotNull(GameObject.Find("FX_BloodSmash(Clone)"));
		// Holding A for 0.5 s shows no fail screen yet. After 1.5 s the upturned truck's Dead
		// child, an explosion and the fail screen all appear.
		host.Command("hold A");
		host.Wait(0.5f);
		Assert.False(Play.Active("GUI/Fail"));
		host.Wait(1f);
		Assert.True(Play.Active("Truck Root/Truck/Dead"));
		Assert.NotNull(GameObject.Find("FX_Explode(Clone)"));
		Assert.True(Play.Active("GUI/Fail"));
		host.Wait(1.1f);
		// onLevelFail reloads the game for a profile with no level done, and goes to the base for
		// a profile with one.
		host.Command("onLevelFail");
		Assert.NotNull(host.controller.GetComponent<cGame>());
		host = WithProfile(1, 0, 0);
		host.Load("Game");
		host.Command("onLevelFail");
		Assert.NotNull(host.controller.GetComponent<cBase>());
	}

	[Fact]
	public void BonusesAreSplitByTheMissionTypeEvenWhereATypeHasNone()
	{
		// three tiles plan 19 bonuses: no human on every mission but rescue, no resource on rescue
		try
		{
			foreach (int length in new int[] { 20, 3 })
				foreach (cMissionType mission in new cMissionType[] { cMissionType.missionResources, cMissionType.missionResque, cMissionType.missionZombie })
				{
					cGlobal.m_minLevelLength = length;
					Host host = WithProfile(1, 0, 0);
					cGlobal.m_missionType = mission;
					host.Load("Game");
					host.Wait(0.2f);
					cGame game = host.controller.GetComponent<cGame>();
					// Points are counted every 2 units from m_startX to m_endX, and all but two of
					// them take bonuses at m_bonusDensity. Resources and humans get the floor of
					// their mission shares, and the remainder falls to zombies, so a share of zero
					// gives none.
					int points = (int)((Play.Field<float>(game, "m_endX") - Play.Field<float>(game, "m_startX")) / 2f);
					int total = (int)((points - 2) * cGlobal.m_bonusDensity);
					int[] counts = new int[3];
					foreach (cBonus bonus in Bonuses()) counts[bonus.m_bonusType]++;
					Assert.Equal(Mathf.FloorToInt(total * mission.m_resoucePercent), counts[0]);
					Assert.Equal(Mathf.FloorToInt(total * mission.m_humanPercent), counts[1]);
					Assert.Equal(total, counts.Sum());
					// A 3-tile level may not hold every kind of bonus, so only the counts are
					// checked.
					if (length == 3) continue;
					string[] kinds = Bonuses().Select(b => b.name).Distinct().ToArray();
					if (mission == cMissionType.missionResque) Assert.Contains("Human2(Clone)", kinds);
					Assert.Contains("Zombie2(Clone)", kinds);
				}
		}
		finally
		{
			// The static m_minLevelLength is restored even on failure, so later tests see 20.
			cGlobal.m_minLevelLength = 20;
		}
	}

	[Fact]
	public void VictoryLimitGrowsWithBuildingsAndAFileWithoutLastUserHasNoCurrentProfile()
	{
		WithProfile(0, 0, 0, "storage", "crane");
		// The expected limit is 2000 + 300 + 1000 for a profile holding storage and crane.
		Assert.Equal(2000 + 300 + 1000, Saved().getVictoryLimit());
		// A file without a last user still loads its one profile, but isOk reports false.
		File.WriteAllText(Application.persistentDataPath + "/profiles.xml", "<profiles><profile><name>Anna</name></profile></profiles>");
		cProfileManager manager = new cProfileManager();
		Assert.False(manager.isOk());
		Assert.Equal(1, manager.getNumProfiles());
	}
}
