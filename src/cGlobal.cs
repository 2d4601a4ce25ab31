/*
 * Holds game-wide static state: tile groups and buildings read from XML text resources, four
 * effect prefabs, tuning values, the mission type and the level reward counters. Calling init
 * loads the tiles, the buildings and the prefabs, and a flag makes every later call return at
 * once. loadTiles reads the "sections" resource, turning each group into a cTilesGroup and each
 * tile into a prefab plus a difficulty scaled from a percentage. loadBuildings reads the
 * "buildings" resource and stores each building under its sprite name.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public static class cGlobal
{
	/// <summary>
	/// Filled by loadTiles with one entry per child of the first "groups" element, in document
	/// order; null until init has run.
	/// </summary>
	public static cTilesGroup[] m_tileGroups;
	/// <summary>
	/// Keyed by sprite name, not by building name; Dictionary.Add throws on a repeated key or on a
	/// null key, the latter when a building has no sprite-name element.
	/// </summary>
	public static Dictionary<string, cBuilding> m_buldings;

	public static GameObject m_bloodSmashPrefab;
	public static GameObject m_resourceFXPrefab;
	public static GameObject m_humanFXPrefab;
	public static GameObject m_carExplosionPrefab;

	public static float m_bonusDensity = 0.7f;						// Bonus count from 0 to 1 (less - more, more - less)
	public static int m_minLevelLength = 20;
	public static int m_maxLevelLength = 50;
	public static float m_missionResources_ResourcePercent = 0.25f;
	public static float m_missionResources_HumanPercent = 0.02f;
	public static float m_missionResque_ResourcePercent = 0.05f;
	public static float m_missionResque_HumanPercent = 0.1f;
	public static float m_missionZombie_ResourcePercent = 0.10f;
	public static float m_missionZombie_HumanPercent = 0.02f;
	public static int m_resourcesPerBonus = 10;
	public static int m_victoryPerHuman = 10;
	public static int m_victoryPerZombie = 1;
	/// <summary>
	/// Full scale for tile difficulty, which loadTiles multiplies by the XML percentage.
	/// </summary>
	public static float m_maxVictoryValue = 10000;

	private static bool m_isInit = false;

	/// <summary>
	/// Starts null; init does not assign it.
	/// </summary>
	public static cMissionType m_missionType = null;

	public static void init()
	{
		// Later calls return here, so the XML and the prefabs are loaded once per run.
		if (m_isInit)
		{
			return;
		}
		loadTiles();
		loadBuildings();
		m_bloodSmashPrefab = Resources.Load("Misc/FX_BloodSmash") as GameObject;
		m_resourceFXPrefab = Resources.Load("Misc/FX_Resousces") as GameObject;
		m_humanFXPrefab = Resources.Load("Misc/FX_Human") as GameObject;
		m_carExplosionPrefab = Resources.Load("Misc/FX_Explode") as GameObject;
		// Set only after every load has finished, so if a load throws, the flag stays false and
		// the next init starts over.
		m_isInit = true;
	}

	private static void loadTiles()
	{
		TextAsset asset = Resources.Load("sections") as TextAsset;
		XmlDocument doc = new XmlDocument();
		// With no resolver, the XML cannot pull in external entities or DTDs.
		doc.XmlResolver = null;
		doc.LoadXml(asset.text);
		XmlNodeList nnode = doc.GetElementsByTagName("groups");
		// Only the first "groups" element is read; each of its child nodes becomes one group.
		XmlNodeList grpList = nnode[0].ChildNodes;
		m_tileGroups = new cTilesGroup[grpList.Count];
		for (int i = 0; i < grpList.Count; i++)
		{
			XmlNodeList tileList = grpList[i].ChildNodes;
			m_tileGroups[i] = new cTilesGroup();
			m_tileGroups[i].m_tiles = new cTile[tileList.Count];
			for (int j = 0; j < tileList.Count; j++)
			{
				XmlNode tileNode = tileList[j];
				// Every tile element needs a "difficulty" attribute whose text parses as an
				// integer percentage.
				XmlNode difficultyAttribute = tileNode.Attributes.GetNamedItem("difficulty");
				// Element text X loads the prefab at Sections/X; the as-cast leaves null if no
				// GameObject is found there.
				GameObject prefab = Resources.Load("Sections/" + tileNode.InnerText) as GameObject;
				cTile tile = new cTile();
				tile.tilePrefab = prefab;
				// Example: difficulty "50" gives 50 / 100f = 0.5, times 10000 = 5000.
				tile.difficulty = (int)((int.Parse(difficultyAttribute.InnerText) // convert from percents
				/ 100f) * m_maxVictoryValue);
				m_tileGroups[i].m_tiles[j] = tile;
			}
		}
	}

	private static void loadBuildings()
	{
		m_buldings = new Dictionary<string, cBuilding>();
		TextAsset asset = Resources.Load("buildings") as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(asset.text);
		XmlNodeList nnode = doc.GetElementsByTagName("buildings");
		XmlNodeList buildingList = nnode[0].ChildNodes;
		for (int i = 0; i < buildingList.Count; i++)
		{
			// Each child element sets the field matching its tag name; unknown tags are ignored
			// and absent tags leave the field null or 0.
			XmlNodeList buildingNodes = buildingList[i].ChildNodes;
			cBuilding building = new cBuilding();
			for (int j = 0; j < buildingNodes.Count; j++)
			{
				XmlNode node = buildingNodes[j];
				if (node.Name == "name")
				{
					building.name = node.InnerText;
				}
				else if (node.Name == "desc")
				{
					building.description = node.InnerText;
				}
				else if (node.Name == "sprite-name")
				{
					building.spriteName = node.InnerText;
				}
				else if (node.Name == "pre-build")
				{
					building.preBuild = node.InnerText;
				}
				else if (node.Name == "price")
				{
					// int.Parse throws on text that is not an integer, which stops the whole load.
					building.price = int.Parse(node.InnerText);
				}
				else if (node.Name == "resource-bonus")
				{
					building.resourceBonus = int.Parse(node.InnerText);
				}
				else if (node.Name == "resque-bonus")
				{
					building.resqueBonus = int.Parse(node.InnerText);
				}
				else if (node.Name == "victory-limit")
				{
					building.victoryLimit = int.Parse(node.InnerText);
				}
				else if (node.Name == "message-after-build")
				{
					building.messageAfterBuild = node.InnerText;
				}
			}
			m_buldings.Add(building.spriteName, building);
		}
	}

	/// <summary>
	/// Created by the static initializer, so it exists before init is ever called.
	/// </summary>
	public static cLevelRewardCounter m_levelRewards = new cLevelRewardCounter();
}
