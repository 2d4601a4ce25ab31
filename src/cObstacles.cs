/*
 * Holds obstacle definitions and loads them from the "obstacles" XML text resource into named
 * groups. Under the first obstacles element, each child is a group with a name attribute. Each of
 * that group's children becomes a cObstacles built from its name, difficulty, scaleX and prefab
 * attributes.
 */
using UnityEngine;
using System.Xml;

[System.Serializable]
public class cObstacles {
	public GameObject prefab;
	public float difficulty;
	public Vector3 scale;
	public float length;
	public string name = "#";
	public cObstacles() {
		
	}
}

public class cObstaclesGroup {
	public string m_name;
	public System.Collections.Generic.List<cObstacles> m_obstacles;
	public cObstaclesGroup() {
		
	}
}

public class cObstaclesLoader {
	public cObstaclesLoader() {
		
	}
	
	/// <summary>
	/// Group names are dictionary keys, so a duplicate name makes Add throw. A missing attribute
	/// fails at its GetNamedItem lookup.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, cObstaclesGroup> load() {
		
		System.Collections.Generic.Dictionary<string, cObstaclesGroup> obstaclesDict = new System.Collections.Generic.Dictionary<string, cObstaclesGroup>();
		
		TextAsset asset = Resources.Load("obstacles") as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml(asset.text);
		
		XmlNodeList obstaclesList = doc.GetElementsByTagName("obstacles");
		
		
		XmlNodeList obstNodes = obstaclesList[0].ChildNodes;
		for (int obN = 0; obN < obstNodes.Count; obN++) {
			XmlNodeList obstsNodes = obstNodes[obN].ChildNodes;
			cObstaclesGroup obstGroup = new cObstaclesGroup();
			obstGroup.m_obstacles = new System.Collections.Generic.List<cObstacles>();
			obstGroup.m_name = obstNodes[obN].Attributes.GetNamedItem("name").InnerText;
			
			for (int i = 0; i < obstsNodes.Count; i++) {
				XmlNode oNode = obstsNodes[i];
				
				cObstacles o = new cObstacles();
				o.name = oNode.Attributes.GetNamedItem("name").InnerText;
				// Invariant culture makes "1.5" parse the same on every system locale.
				o.difficulty = float.Parse(oNode.Attributes.GetNamedItem("difficulty").InnerText, System.Globalization.CultureInfo.InvariantCulture);
				
					float scaleXTmp = float.Parse(oNode.Attributes.GetNamedItem("scaleX").InnerText, System.Globalization.CultureInfo.InvariantCulture);
					// Only the X scale comes from the file. Y and Z stay 1, and length is never
					// set by this loader.
					o.scale = new Vector3(scaleXTmp, 1, 1);
				
				// Prefab paths are relative to Resources/Worlds.
				o.prefab = Resources.Load("Worlds/" + oNode.Attributes.GetNamedItem("prefab").InnerText) as GameObject;
				
				
				
				obstGroup.m_obstacles.Add(o);
			}
			
			obstaclesDict.Add(obstGroup.m_name, obstGroup);
		}
		
		
		return obstaclesDict;
	}
}
