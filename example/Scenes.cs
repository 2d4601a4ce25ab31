/*
 * Holds the scene table and the small builders the scene files share. RegisterAssets fills the
 * Resources registry once, guarded by a flag. Build maps a scene name to its builder and returns
 * null for any other name. The helpers create named objects, colliders, cars, sprites, prefabs and
 * clips for those builders.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes, built as the editor would have laid them: the objects and prefabs that their
/// scripts use, wired up; art is blank placeholders. Each builder returns the scene's controller.
/// </summary>
public static partial class Scenes
{
	static bool m_assets;

	/// <summary>Registers what the project's Resources folder holds, once, before any scene.</summary>
	public static void RegisterAssets()
	{
		if (m_assets) return;
		m_assets = true;
		BikeAssets();
		TruckAssets();
		TerrainAssets();
	}

	public static GameObject Build(string scene)
	{
		switch (scene)
		{
			case "Logo": return Logo();
			case "Menu": return Menu();
			case "GenerateLevel": return GenerateLevel();
			case "MainMenu": return MainMenu();
			case "Base": return Base();
			case "Game": return Game();
			case "TestTerrainGenerate": return TestTerrainGenerate();
			default: return null;
		}
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// The parent is set before activation, so the active flag is only the object's own; a
		// child of a hidden parent stays out of the active hierarchy.
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static GameObject Obj(string name, Vector3 position, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
		// Set after parenting, as a world position.
		go.transform.position = position;
		return go;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static BoxCollider2D Box(GameObject go, float width, float height, bool isTrigger = false)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = isTrigger;
		return box;
	}

	/// <summary>A car: body tagged Player under a Rigidbody2D, two wheels, a hidden Dead child.</summary>
	static CarController2D Car(string name, float width, float wheelX)
	{
		GameObject body = Obj(name);
		body.tag = "Player";
		body.AddComponent<Rigidbody2D>();
		// The 0.8-tall box is raised 0.2, and the wheels sit 0.3 below the origin at plus or minus
		// wheelX, for example 1.2 for the truck.
		Box(body, width, 0.8f).center = new Vector2(0, 0.2f);
		CarController2D car = body.AddComponent<CarController2D>();
		car.BackWheel = Add<CarWheel2D>("BackWheel", body);
		car.BackWheel.transform.localPosition = new Vector3(-wheelX, -0.3f, 0);
		car.FrontWheel = Add<CarWheel2D>("FrontWheel", body);
		car.FrontWheel.transform.localPosition = new Vector3(wheelX, -0.3f, 0);
		Sprite("Dead", body).SetActive(false);
		return car;
	}

	static GameObject Sprite(string name, GameObject parent = null)
	{
		return Add<SpriteRenderer>(name, parent).gameObject;
	}

	static GameObject Prefab(string path, GameObject go)
	{
		Resources.Register(path, go);
		return go;
	}

	static GameObject Load(string path)
	{
		return (GameObject)Resources.Load(path);
	}

	static AudioClip[] Clips(string name, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		// Named with the name plus 1 to count, for example ram1 to ram3.
		for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + (i + 1) };
		return clips;
	}

	static GameObject MainCamera()
	{
		// Tagged MainCamera, which Camera.main looks up, and placed 10 units back on z.
		GameObject cam = Obj("Main Camera", new Vector3(0, 0, -10));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		return cam;
	}

	static GameObject Logo()
	{
		MainCamera();
		return Add<cLogo>("Logo").gameObject;
	}
}
