/*
 * Drives the game without the editor. It registers assets, builds a named scene, steps the engine
 * in frames of FrameTime, and turns text commands into key presses, typed text, button messages
 * and scene dumps. Load clears the engine and keeps the scene's controller, which Send needs.
 * isOver becomes true on quit or when the engine quits, and Wait stops stepping at that point.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>Unity's part: builds a scene, runs frames of 1/30 s and passes keys and button messages.</summary>
public class Host
{
	public const float FrameTime = 1f / 30f;
	bool m_quit;

	/// <summary>The scene's controller: the object that its buttons target.</summary>
	public GameObject controller;

	public Host(string dataPath)
	{
		Application.persistentDataPath = dataPath;
		Engine.isQuitting = false;
		Time.timeScale = 1f;
		// Hands build to the engine as its scene builder. RegisterAssets must run before any scene
		// is built.
		Engine.sceneBuilder = build;
		Scenes.RegisterAssets();
	}

	public bool isOver { get { return m_quit || Engine.isQuitting; } }

	public void Load(string scene)
	{
		Engine.Clear();
		Console.WriteLine("Loading scene " + scene);
		build(scene);
	}

	void build(string scene)
	{
		controller = Scenes.Build(scene);
		if (controller == null) Console.WriteLine("Scene " + scene + " is not built by this host");
	}

	public void Wait(float seconds)
	{
		// Runs ceil(seconds / FrameTime - 0.001) frames, so 1 s gives 30 and 0.5 s gives 15. The
		// small subtraction keeps a float result just above a whole count from adding a frame.
		for (int i = 0; i < Mathf.CeilToInt(seconds / FrameTime - 0.001f) && !isOver; i++) Engine.Frame(FrameTime);
	}

	public void Command(string line)
	{
		// Splits on the first space only, so "type a b" keeps "a b" as its argument.
		string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string arg = words.Length > 1 ? words[1] : null;
		switch (words[0])
		{
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "hold": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg), true); Engine.Frame(FrameTime); break;
			case "release": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg), false); Engine.Frame(FrameTime); break;
			case "type": TypeText(arg ?? string.Empty); break;
			case "show": Console.Write(Show()); Engine.DrawGizmos(); break;
			case "quit": m_quit = true; break;
			// Any other word is sent as a message, with one frame run before it and one after.
			default: Engine.Frame(FrameTime); Send(words[0], arg); Engine.Frame(FrameTime); break;
		}
	}

	/// <summary>Sets the text of the scene's active input field, as typing into it would.</summary>
	public void TypeText(string text)
	{
		foreach (GameObject go in Engine.objects)
			if (go.activeInHierarchy && go.GetComponent<UIInput>()) go.GetComponent<UIInput>().text = text;
	}

	/// <summary>Sends a button's message to the controller, the argument as its handler takes it.</summary>
	public void Send(string method, string arg)
	{
		// A handler with one GameObject parameter gets GameObject.Find(arg), and a bool one gets
		// bool.Parse(arg). Any other handler gets the string itself. The last matching method
		// found decides which.
		object value = arg ?? string.Empty;
		foreach (MonoBehaviour script in controller.GetComponentsInChildren<MonoBehaviour>())
			foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != method || m.GetParameters().Length != 1) continue;
				Type type = m.GetParameters()[0].ParameterType;
				if (type == typeof(GameObject)) value = arg == null ? null : GameObject.Find(arg);
				else if (type == typeof(bool)) value = bool.Parse(arg);
			}
		controller.SendMessage(method, value);
	}

	/// <summary>The scene's active objects, with their labels, sliders, checkboxes and the Player.</summary>
	public static string Show()
	{
		StringBuilder text = new StringBuilder();
		foreach (GameObject go in Engine.objects)
		{
			if (!go.activeInHierarchy) continue;
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			text.Append(path);
			UILabel label = go.GetComponent<UILabel>();
			UISlider slider = go.GetComponent<UISlider>();
			UICheckbox check = go.GetComponent<UICheckbox>();
			if (label) text.Append(" label=\"" + label.text + "\"");
			if (slider) text.Append(" slider=" + slider.sliderValue.ToString("F2"));
			if (check) text.Append(" checked=" + check.isChecked);
			if (go.tag == "Player") text.Append(" position=" + go.transform.position);
			text.AppendLine();
		}
		return text.ToString();
	}
}
