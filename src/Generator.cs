/*
 * Builds a level by chaining section prefabs loaded from Resources/Sections, placing each at the
 * previous section's child "Pivot" position. GenerateLevel lays an optional start section, then
 * for each SectionType picks Length random names from its Sections, then an optional end section.
 * Setting Refresh, which also works in the editor, destroys the current sections and rebuilds from
 * the origin.
 */
using System;
using UnityEngine;

[Serializable]
public class SectionType
{
	public string[] Sections;

	public string[] SectionsLeft;

	public string[] SectionsRight;

	public int Length;
}

[Serializable]
[ExecuteInEditMode]
public class Generator : MonoBehaviour
{
	public bool Refresh;

	public bool GenerateInGame = true;

	public string StartSection;

	public string EndSection;

	public SectionType[] SectionTypes;

	/// <summary>
	/// Where the next section goes; it starts at the world origin and is reset there on refresh.
	/// </summary>
	private Vector3 LastPivotPos;

	private int LeftTurnCount;

	private int RightTurnCount;

	public UnityScript.Lang.Array CurSections = new UnityScript.Lang.Array();

	public virtual void Start()
	{
		if (GenerateInGame)
		{
			GenerateLevel();
		}
	}

	public virtual void Update()
	{
		if (Refresh)
		{
			for (int i = 0; i < CurSections.length; i++)
			{
				DestroyImmediate(CurSections[i] as GameObject);
			}
			CurSections = new UnityScript.Lang.Array();
			LastPivotPos = Vector3.zero;
			GenerateLevel();
			Refresh = false;
		}
	}

	public virtual void GenerateLevel()
	{
		if (SectionTypes.Length >= 1)
		{
			if (StartSection != string.Empty)
			{
				CreateSection(StartSection);
			}
			for (int i = 0; i < SectionTypes.Length; i++)
			{
				// Two types with Length 3 and 2, for example, give five random sections between
				// start and end.
				for (int j = 0; j < SectionTypes[i].Length; j++)
				{
					NewSection(SectionTypes[i].Sections);
				}
			}
			if (EndSection != string.Empty)
			{
				CreateSection(EndSection);
			}
		}
	}

	public virtual void NewSection(string[] Sections)
	{
		// The integer Random.Range excludes its upper bound, so every index of the array can be
		// chosen.
		CreateSection(Sections[UnityEngine.Random.Range(0, Sections.Length)]);
	}

	public virtual void CreateSection(string SectionName)
	{
		Debug.Log("Section Generation: Trying to reate " + SectionName);
		GameObject section = Instantiate(Resources.Load("Sections/" + SectionName)) as GameObject;
		section.transform.parent = transform;
		section.transform.position = LastPivotPos;
		section.transform.localScale = Vector3.one;
		section.transform.localRotation = Quaternion.identity;
		CurSections.Add(section);
		LastPivotPos = section.transform.Find("Pivot").transform.position;
	}
}
