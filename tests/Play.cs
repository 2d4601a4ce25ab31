using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A host on a fresh data folder, as the example runs it.</summary>
public static class Play
{
	public static StringWriter log;

	public static Host Start(string scene = null)
	{
		log = new StringWriter();
		System.Console.SetOut(log);
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		Host host = new Host(dir);
		foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode))) Input.SetKey(key, false);
		cBikeGlobal.m_isGenerateLevel = false;
		cBikeGlobal.m_curMenu = 0;
		Engine.Clear();
		if (scene != null) host.Load(scene);
		return host;
	}

	/// <summary>Runs an action in a locale that writes decimals with a comma.</summary>
	public static void CommaDecimals(System.Action action)
	{
		CultureInfo previous = CultureInfo.CurrentCulture, culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		culture.NumberFormat.NumberDecimalSeparator = ",";
		culture.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = culture;
		try { action(); }
		finally { CultureInfo.CurrentCulture = previous; }
	}

	public static bool Active(string path) { return GameObject.Find(path) != null; }

	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
	}
}
