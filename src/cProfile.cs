/*
 * Holds player profiles and keeps them in one XML file in the persistent data folder. cProfile
 * stores a player's name, completed levels, resources, victory points and owned building names,
 * and converts them to and from XML fragments. cProfileManager loads all profiles when
 * constructed, picks the current one by the saved last-user name, and rewrites the whole file on
 * save. When the file is missing, it writes a default file with a single Player profile and loads
 * that.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class cProfile
{
	private string m_name;
	private int m_numLevelsCompleted;
	private int m_resources;
	private int m_victory;
	private LinkedList<string> m_buildings;
	
	/// <summary>
	/// Resets every field to the state of a fresh profile; parseXML relies on this so that missing
	/// tags keep these defaults.
	/// </summary>
	public void init(string profileName)
	{
		m_name = profileName;
		m_numLevelsCompleted = 0;
		m_resources = 0;
		m_victory = 0;
		m_buildings = new LinkedList<string>();
	}
	
	/// <summary>
	/// Produces the inner elements of one profile element. Buildings become a comma-separated list
	/// with a trailing comma, such as "A,B,".
	/// </summary>
	public string getXML()
	{
		string xml = string.Empty;
		// The name is escaped for XML; the numbers and building names are written as they are.
		xml += "<name>" + System.Security.SecurityElement.Escape(m_name) + "</name>\n";
		xml += "<numLevelsCompleted>" + m_numLevelsCompleted + "</numLevelsCompleted>\n";
		xml += "<resources>" + m_resources + "</resources>\n";
		xml += "<victory>" + m_victory + "</victory>\n";
		
		xml += "<buildings>";
		foreach(string building in m_buildings)
		{
			xml += building + ",";
		}
		xml += "</buildings>";
		
		return xml;
	}
	
	/// <summary>
	/// Expects the child nodes of one profile element. Unknown tags are ignored, and int.Parse
	/// throws on non-numeric text.
	/// </summary>
	public void parseXML(XmlNodeList nodes)
	{
		init("Player");
		
		for(int i=0; i<nodes.Count; i++)
		{
			XmlNode node = nodes[i];
			if(node.Name == "name")
			{
				m_name = node.InnerText;
			}
			else if(node.Name == "numLevelsCompleted")
			{
				m_numLevelsCompleted = int.Parse(node.InnerText);
			}
			else if(node.Name == "resources")
			{
				m_resources = int.Parse(node.InnerText);
			}
			else if(node.Name == "victory")
			{
				m_victory = int.Parse(node.InnerText);
			}
			else if(node.Name == "buildings")
			{
				string text = node.InnerText;
				string[] buildings = text.Split(new char[] { ',' });
				foreach(string building in buildings)
				{
					// Drops the empty entry left by the trailing comma, along with any other empty
					// entries.
					if(building != string.Empty)
					{
						m_buildings.AddLast(building);
					}
				}
			}
		}
	}
	
	public string name
	{
		get { return m_name; }
		set { m_name = value; }
	}
	public int numLevelsCompleted
	{
		get { return m_numLevelsCompleted; }
		set { m_numLevelsCompleted = value; }
	}
	public int resources
	{
		get { return m_resources; }
		set { m_resources = value; }
	}
	public int victory
	{
		get { return m_victory; }
		set { m_victory = value; }
	}
	public LinkedList<string> buildings
	{
		get { return m_buildings; }
		set { m_buildings = value; }
	}
	
	/// <summary>
	/// Linear search over the owned building names.
	/// </summary>
	public bool isBuilded(string buildingSpriteName)
	{
		foreach(string building in m_buildings)
		{
			if(building == buildingSpriteName)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Each owned name must be a key of cGlobal.m_buldings, otherwise the dictionary indexer
	/// throws.
	/// </summary>
	public int getVictoryLimit()
	{
		int limit = 2000;
		foreach(string buildingName in m_buildings)
		{
			cBuilding building = cGlobal.m_buldings[buildingName];
			limit += building.victoryLimit;
		}
		return limit;
	}
}

public class cProfileManager
{
	private cProfile m_currentProfile = null;	

	/// <summary>
	/// False until a profile is current, and save does nothing in that state.
	/// </summary>
	public bool isOk()
	{
		if(m_currentProfile == null)
		{
			return false;
		}
						
		return true;
	}
	public cProfile getCurrentProfile()
	{
		return m_currentProfile;
	}
	/// <summary>
	/// An unknown name leaves the current profile unchanged.
	/// </summary>
	public void setCurrentProfile(string profileName)
	{
		foreach(cProfile profile in m_profiles)
		{
			if(profile.name == profileName)
			{
				m_currentProfile = profile;
				Debug.Log("set current profile to '" + profileName + "'");
				break;
			}
		}
	}
	public void setDefaultCurrentProfile()
	{
		if(m_profiles.First != null)
		{
			setCurrentProfile(m_profiles.First.Value.name);
		}
	}
	// manage stuff
	public void addProfile(string profileName)
	{
		// Names are unique, so adding an existing name does nothing.
		if(isExist(profileName) == true) return;
		
		cProfile newprofile = new cProfile();
		newprofile.init(profileName);
		
		m_profiles.AddLast(newprofile);
		m_numProfiles ++;
	}
	public void removeProfile(string profileName)
	{
		foreach(cProfile profile in m_profiles)
		{
			if(profile.name == profileName)
			{
				// Breaking right after Remove stops the loop from continuing to enumerate a list
				// it has just changed.
				m_profiles.Remove(profile);
				m_numProfiles --;
				break;
			}
		}
	}
	public void getAllProfilesNames(out string[] names)
	{
		names = new string[m_profiles.Count];
		
		int i = 0;
		foreach(cProfile profile in m_profiles)
		{
			names[i] = profile.name;
			i++;
		}
	}
	public int getNumProfiles()
	{
		return m_numProfiles;
	}
	
	// save to file
	public void save()
	{
		// Overwrites the file with every profile and records the current one as lastUser, so the
		// next load selects it.
		if(isOk() == false) return;
		
		string fullpath = m_filename;
		
        System.IO.StreamWriter file = 
			new System.IO.StreamWriter(fullpath);
		file.WriteLine("<?xml version='1.0' encoding='windows-1251'?>\n");
		file.WriteLine("<profiles>\n");
		
		// saving last user name for better user experience :)
		file.WriteLine("<lastUser>" + System.Security.SecurityElement.Escape(m_currentProfile.name) + "</lastUser>\n");
		
		foreach(cProfile profile in m_profiles)
		{
			file.WriteLine("<profile>");
			file.WriteLine(profile.getXML());
			file.WriteLine("</profile>\n");
		}
		file.WriteLine("</profiles>");
		
		file.Close();
	}
	
	private void createProfilesFile()
	{
		string fullpath = m_filename;
        System.IO.StreamWriter file = new System.IO.StreamWriter(fullpath);
		file.WriteLine("<?xml version='1.0' encoding='windows-1251'?>");
		
		file.WriteLine("<profiles>");
		file.WriteLine("<lastUser>Player</lastUser>");
		file.WriteLine("<profile>");	
		file.WriteLine("<name>Player</name>");
		file.WriteLine("</profile>");		
		file.WriteLine("</profiles>");	
		file.Close();
	}
	
	/// <summary>
	/// Rebuilds the profile list from the file. If opening fails because the file is missing or
	/// storage is unavailable, it writes the default file and loads again.
	/// </summary>
	private void load()
	{
		m_currentProfile = null;
		m_profiles = new LinkedList<cProfile>();
		
		string fullpath = m_filename;
        System.IO.StreamReader file = null;
		
		try
		{
			file = new System.IO.StreamReader(fullpath);
        }
		catch(System.IO.FileNotFoundException)
		{
			createProfilesFile();
			load();
			return;
        }
		catch(System.IO.IsolatedStorage.IsolatedStorageException)
		{
			createProfilesFile();
			load();
			return;
		}

        string contents = string.Empty;
        while (!file.EndOfStream)
        {
            contents += file.ReadLine() + "\n";
        }

        file.Close();

        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver keeps the parser from fetching external resources.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(contents);
		
		// get last user name for better user experience :)
        XmlNodeList xnList = xmlDoc.GetElementsByTagName("lastUser");
		
		string lastUserName = string.Empty;
		// With no lastUser tag, or a name that no profile has, no profile becomes current.
		if(xnList.Count > 0)
		{
			lastUserName = xnList[0].InnerText;
		}
		
		// get profiles
        xnList = xmlDoc.GetElementsByTagName("profile");
		for(int i=0; i<xnList.Count; i++)
		{
			XmlNodeList nodes = xnList[i].ChildNodes;
			
			cProfile profile = new cProfile();
			profile.parseXML(nodes);
			
			m_profiles.AddLast(profile);
			m_numProfiles++;
			
			if(profile.name == lastUserName)
			{
				m_currentProfile = profile;
			}
		}
	}
	
	//private fields
	private LinkedList<cProfile> m_profiles;
	private int m_numProfiles;	
	private string m_filename;
	
	public cProfileManager()
	{
		// Loading happens in the constructor, so each new manager reads the file afresh and sees
		// what earlier scenes saved.
		m_filename = Application.persistentDataPath + "/profiles.xml";
		load();
	}
	
	public bool isExist(string profileName)
	{
		foreach(cProfile profile in m_profiles)
		{
			if(profile.name == profileName)
			{
				return true;
			}
		}
		return false;
	}
}
