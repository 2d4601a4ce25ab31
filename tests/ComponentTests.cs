/*
 * Each test builds game objects by hand on a fresh host from Play.Start, attaches the components
 * under test, and then moves simulated time forward with host.Wait or sends input through
 * host.Command. It then checks the resulting transforms, renderers, audio sources and log output.
 * Attach is the shared helper: it creates a named object at a position and adds one component to
 * it. Wait times are set just past each component's delays, so every check lands between two of
 * its changes of state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	/// <summary>
	/// Each call creates a new GameObject, so each component sits on its own object unless a test
	/// reparents it. The position defaults to the origin.
	/// </summary>
	static T Attach<T>(string name, Vector3 position = default(Vector3)) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	[Fact]
	public void GeneratorLaysSectionsPivotToPivotAndRefreshLaysANewLevel()
	{
		Host host = Play.Start();
		Generator generator = Attach<Generator>("Level");
		generator.StartSection = "Begin";
		generator.EndSection = "End";
		// One start section, three middle sections drawn from Road and Hill, and one end section
		// make the five children counted below.
		generator.SectionTypes = new SectionType[] { new SectionType { Sections = new string[] { "Road", "Hill" }, Length = 3 } };
		host.Wait(0.05f);
		Transform[] sections = generator.transform.Cast<Transform>().ToArray();
		Assert.Equal(5, sections.Length);
		Assert.Equal("Begin(Clone)", sections[0].name);
		Assert.Equal("End(Clone)", sections[4].name);
		// Each section must stand on the Pivot child of the section before it. Positions are
		// compared as formatted text, so float noise below the printed precision does not fail the
		// check.
		for (int i = 1; i < 5; i++) Assert.Equal(sections[i - 1].Find("Pivot").position.ToString(), sections[i].position.ToString());
		generator.Refresh = true;
		host.Wait(0.05f);
		// Unity's overloaded == reports destroyed objects as null, so this shows the old sections
		// were removed before five new ones were laid and the flag was cleared.
		Assert.True(sections[0] == null);
		Assert.Equal(5, generator.transform.childCount);
		Assert.False(generator.Refresh);
	}

	[Fact]
	public void AnimControlCyclesItsStatesAndWalksToTheTarget()
	{
		Host host = Play.Start();
		AnimControl control = Attach<AnimControl>("Character");
		control.AnimScript = control.gameObject.AddComponent<Animation>();
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(4, 0, 0);
		// Look lasts 1 s and Walk lasts 2 s. At 0.05 s Look runs first. At 1.15 s Walk runs, and
		// the character has turned to yaw 90 to face the target at x = 4.
		control.AnimStates = new Anim[] {
			new Anim { Name = "Walk", MoveTarget = target, MoveSpeed = 4f, AngSpeed = 100f, MinDelay = 2f, MaxDelay = 2f },
			new Anim { Name = "Look", MinDelay = 1f, MaxDelay = 1f } };
		host.Wait(0.05f);
		Assert.True(control.AnimScript.IsPlaying("Look"));
		host.Wait(1.1f);
		Assert.True(control.AnimScript.IsPlaying("Walk"));
		Assert.True(control.transform.position.x > 0f);
		Assert.Equal(90f, control.transform.eulerAngles.y, 1);
		// At speed 4 the 4-unit walk takes about 1 s, so by 2.05 s the character stands at x = 4
		// and plays Idle.
		host.Wait(0.9f);
		Assert.True(control.AnimScript.IsPlaying("Idle"));
		Assert.Equal(4f, control.transform.position.x, 1);
	}

	[Fact]
	public void BreakObjectBreaksOnceWhenThePlayerHitsIt()
	{
		Host host = Play.Start();
		BreakObject box = Attach<BreakObject>("Box", new Vector3(0, 0, 5));
		SpriteRenderer whole = box.gameObject.AddComponent<SpriteRenderer>();
		SpriteRenderer broken = Attach<SpriteRenderer>("Broken");
		broken.transform.parent = box.transform;
		box.gameObject.AddComponent<BoxCollider2D>();
		box.Effect = new GameObject("Splinters");
		// With bDestroy set, the box object itself must be gone after it breaks, as the last
		// assertion checks.
		box.bDestroy = true;
		GameObject other = new GameObject("Other");
		other.AddComponent<Rigidbody2D>();
		other.AddComponent<BoxCollider2D>();
		// A body without the Player tag touches the box first, and the broken sprite must stay
		// hidden while the component stays enabled.
		host.Wait(0.1f);
		Assert.False(broken.enabled);
		Assert.True(box.enabled);
		// The untagged body is moved away so that only the tagged player overlaps the box next.
		other.transform.position = new Vector3(100, 0, 0);
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>();
		host.Wait(0.1f);
		Assert.True(broken.enabled);
		Assert.False(whole.enabled);
		// The effect is spawned at z = -1, not at the box's z of 5.
		Assert.Equal(-1f, GameObject.Find("Splinters(Clone)").transform.position.z);
		Assert.True(box == null);
	}

	[Fact]
	public void ObjectsAreRandomisedCollectedAndFollowTheirTargets()
	{
		Host host = Play.Start();
		Randomiser randomiser = Attach<Randomiser>("Crowd");
		// With ten children and Count 3, at most three may stay active after randomising.
		for (int i = 0; i < 10; i++) new GameObject("Man" + i).transform.parent = randomiser.transform;
		randomiser.Count = 3;
		RandomTexture skins = Attach<RandomTexture>("Skins");
		skins.textures = new Texture2D[] { new Texture2D(1, 1), new Texture2D(1, 1) };
		// Both renderers, on the root and on its child, must end up sharing one texture taken from
		// the two given.
		SkinnedMeshRenderer[] meshes = { skins.gameObject.AddComponent<SkinnedMeshRenderer>(), Attach<SkinnedMeshRenderer>("Arm") };
		meshes[1].transform.parent = skins.transform;
		LayerOrderManager layers = Attach<LayerOrderManager>("Layers");
		layers.gameObject.AddComponent<SpriteRenderer>();
		Attach<SpriteRenderer>("Front").transform.parent = layers.transform;
		// The grandchild under Front is counted as well, so with the root's own renderer there are
		// three sprites.
		Attach<SpriteRenderer>("Back").transform.parent = layers.transform.Find("Front");
		Transform target = new GameObject("Target").transform;
		BackPlaneToCamera plane = Attach<BackPlaneToCamera>("Plane", new Vector3(1, 1, 9));
		plane.Target = target;
		FreezeCameraRotation freeze = Attach<FreezeCameraRotation>("Camera");
		// The 30 degree roll set on the camera must be reset to zero.
		freeze.transform.eulerAngles = new Vector3(0, 0, 30);
		CharMovement walker = Attach<CharMovement>("Walker");
		// At 2 units per second over about 1.05 s of simulated time, the walker ends near x = 2.1,
		// which sits inside the checked range of 2.0 to 2.2.
		walker.moveDir = new Vector2(2, 1);
		// The plane starts at (1,1,9) and takes only the target's y of 7 until its x flag is set.
		// After that its x also follows, to 5, while z stays at 9.
		target.position = new Vector3(5, 7, 0);
		host.Wait(1f);
		Assert.InRange(randomiser.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf), 0, 3);
		Assert.Same(meshes[0].material.GetTexture("_MainTex"), meshes[1].material.GetTexture("_MainTex"));
		Assert.Contains(meshes[0].material.GetTexture("_MainTex"), skins.textures);
		Assert.Equal(3, layers.Sprites.Length);
		Assert.Equal(new Vector3(1, 7, 9).ToString(), plane.transform.position.ToString());
		plane.x = true;
		host.Wait(0.05f);
		Assert.Equal(5f, plane.transform.position.x);
		Assert.Equal(0f, freeze.transform.eulerAngles.z);
		Assert.InRange(walker.transform.position.x, 2.0f, 2.2f);
	}

	[Fact]
	public void EngineSoundsFollowTheThrottleAndPlaySoundPicksAClip()
	{
		Host host = Play.Start();
		BikeEngineSound engine = Attach<BikeEngineSound>("Engine");
		engine.GasSounds = new AudioClip[] { new AudioClip { name = "gas" } };
		engine.GasAudio = engine.gameObject.AddComponent<AudioSource>();
		engine.EngineAudio = Attach<AudioSource>("Motor");
		engine.EngineAudio.volume = 0.5f;
		cPlaySound sound = Attach<cPlaySound>("Sound");
		sound.m_sounds = new AudioClip[] { new AudioClip { name = "a" }, new AudioClip { name = "b" } };
		// While W is held for a second, the gas clip plays once with bGas cleared, engine volume
		// rises from 0.5 to 1 and pitch rises to 1.5. After release, volume and pitch return to
		// 0.5 and 1 and bGas is set again.
		host.Command("hold W");
		host.Wait(1f);
		Assert.Equal("gas", engine.GasAudio.clip.name);
		Assert.True(engine.GasAudio.isPlaying && !engine.bGas);
		Assert.Equal(1f, engine.EngineAudio.volume, 2);
		Assert.Equal(1.5f, engine.EngineAudio.pitch, 2);
		host.Command("release W");
		host.Wait(1f);
		Assert.True(engine.bGas);
		Assert.Equal(0.5f, engine.EngineAudio.volume, 2);
		Assert.Equal(1f, engine.EngineAudio.pitch, 2);
		// The clip playing on the sound object's AudioSource must be one of the two clips in
		// m_sounds.
		AudioSource played = sound.GetComponent<AudioSource>();
		Assert.True(played.isPlaying);
		Assert.Contains(played.clip, sound.m_sounds);
	}

	[Fact]
	public void ViewportFollowsItsCornersAndStartupsAnnounceThemselves()
	{
		Host host = Play.Start();
		Screen.width = 800;
		Screen.height = 600;
		// With an 800 by 600 screen and an orthographic size of 300, one world unit equals one
		// pixel and the world origin sits at the screen centre.
		Camera main = Attach<Camera>("Main Camera");
		main.tag = "MainCamera";
		main.orthographicSize = 300f;
		UIViewport viewport = Attach<UIViewport>("UI Camera");
		Camera ui = viewport.GetComponent<Camera>();
		host.Wait(0.05f);
		// Before any corners are given, the UI camera keeps the full viewport.
		Assert.Equal(new Rect(0, 0, 1, 1), ui.rect);
		viewport.topLeft = new GameObject("TopLeft").transform;
		viewport.topLeft.position = new Vector3(-300, 200, 0);
		viewport.bottomRight = new GameObject("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(-100, -100, 0);
		Attach<UnityAnalyticsIntegration>("Analytics");
		Attach<PivotGizmo>("Pivot", new Vector3(1, 2, 0));
		Attach<cBonusSpawn>("Spawn");
		host.Wait(0.05f);
		// Left edge is (-300 + 400) / 800 = 0.125 and bottom is (-100 + 300) / 600 = 1/3. Width is
		// 200 / 800 = 0.25 and height is 300 / 600 = 0.5. The orthographic size becomes 0.5.
		Assert.Equal(new Rect(0.125f, 200f / 600f, 0.25f, 0.5f).ToString(), ui.rect.ToString());
		Assert.Equal(0.5f, ui.orthographicSize, 4);
		// Play.log holds everything written to Console since Play.Start, so after show it must
		// contain the line each startup component logged.
		host.Command("show");
		Assert.Contains("Analytics start: YOUR_UNITY_ANALYTICS_PROJECT_ID", Play.log.ToString());
		Assert.Contains("Gizmo Pivot.png at " + new Vector3(1, 2, 0), Play.log.ToString());
		Assert.Contains("Gizmo SpawnPoint.png", Play.log.ToString());
	}
}
