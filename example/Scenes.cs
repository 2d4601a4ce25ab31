using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes, built as the editor would have laid them: the objects and prefabs that their
/// scripts use, wired up; art is blank placeholders. Each builder returns the scene's controller.
/// </summary>
public static partial class Scenes
{
	static bool m_assets;

	public static GameObject Build(string scene)
	{
		if (!m_assets)
		{
			// what the project's Resources folder holds, there whichever scene loads first
			m_assets = true;
			BikeAssets();
			TruckAssets();
		}
		switch (scene)
		{
			case "Logo": return Logo();
			case "Menu": return Menu();
			case "GenerateLevel": return GenerateLevel();
			case "MainMenu": return MainMenu();
			case "Base": return Base();
			case "Game": return Game();
			default: return null;
		}
	}

	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static GameObject Obj(string name, Vector3 position, GameObject parent = null)
	{
		GameObject go = Obj(name, parent);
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
		for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + (i + 1) };
		return clips;
	}

	static GameObject MainCamera()
	{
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
