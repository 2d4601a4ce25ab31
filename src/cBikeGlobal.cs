/*
 * Holds game state shared across scenes as static fields: the current level, the menu, the
 * selected bike, and race and trigger flags. It also holds the bike unlock rules and saves and
 * loads progress. Progress is a single completed-level count kept in progress.xml under
 * Application.persistentDataPath.
 */
using UnityEngine;


using System.Xml;
using System.IO;

public class cBikeGlobal
{
	public static int m_currentLevel = 1;
	
	public static int m_curMenu = 0;
	public static int m_curBikeIndex = 0;
	public static string m_url = "http://www.publisher.example/stats/extreme-bike-trials.html";
	public static bool m_isRaceOver = false;
	public static bool m_isDeathTriggerOn = false;
	public static bool m_isGenerateLevel = false;	
	
	
	
	public static bool ANALITICS_ON = true;	
	
	
	/// <summary>
	/// Returns the bike unlocked by finishing exactly this level, or -1. Unlocks fall every four
	/// levels from 3 to 31, giving bikes 0 to 7.
	/// </summary>
	public static int isOpenBike(int level) {
		int bike = -1;
		if (level == 3) {
			bike = 0;
		} else if (level == 7) {
			bike = 1;
		} else if (level == 11) {
			bike = 2;
		} else if (level == 15) {
			bike = 3;
		} else if (level == 19) {
			bike = 4;
		} else if (level == 23) {
			bike = 5;
		} else if (level == 27) {
			bike = 6;
		} else if (level == 31) {
			bike = 7;
		}
		
		return bike;
	}
	
	/// <summary>
	/// Counts the unlocked bikes, the first one included: 1 plus each unlock level up to the
	/// clamped level. For example, level 8 passes 3 and 7 and gives 3, and any level of 31 or more
	/// gives 9.
	/// </summary>
	public static int numBikesUnlocked(int level) {
		if (level < 1) {
			level = 1;	
		} else if (level > 40) {
			level = 40;	
		}
		
		int num = 1;
		for (int i = 1; i <= level; i++) {
			if (i == 3 ||
			    i == 7 ||
			    i == 11 ||
			    i == 15 ||
			    i == 19 ||
			    i == 23 ||
			    i == 27 ||
			    i == 31) { 
				num++;
			}
		}
		
		return num;
	}
	
	/// <summary>
	/// Overwrites the file each time with a small document holding only the levelsEnded count.
	/// </summary>
	public static void saveProgress(int level) {
		string filename = Application.persistentDataPath + "/progress.xml";
		StreamWriter stream = new StreamWriter(filename);
		
		stream.WriteLine ("<?xml version='1.0' encoding='windows-1251'?>");
		stream.WriteLine ("<data>");
        stream.WriteLine("<levelsEnded>" + level + "</levelsEnded>");
		stream.WriteLine ("</data>");
		stream.Close ();
    }

    /// <summary>
    /// A missing file is created with 0 and 0 is returned, so first runs start with nothing
    /// finished.
    /// </summary>
    public static int loadProgress()
    {
		string filename = Application.persistentDataPath + "/progress.xml";
		StreamReader reader = null;
		try {
			reader =  new System.IO.StreamReader(filename);
		} catch (FileNotFoundException) {
			saveProgress(0);
			return 0;
		} catch (System.IO.IsolatedStorage.IsolatedStorageException) {
			saveProgress(0);
			return 0;
		}
		
		// The file is read line by line into one string and then parsed as XML.
		string tmpString = string.Empty;
		while (!reader.EndOfStream)
		{
			tmpString = tmpString + reader.ReadLine() + "\n";
		}
		reader.Close();
		
     
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(tmpString);
		
		XmlNodeList levelsEnded = doc.GetElementsByTagName("levelsEnded");
		// Only the first levelsEnded element is used. A missing element or a non-numeric value
		// makes this line throw.
		int res = int.Parse(levelsEnded[0].InnerText);
		return res;
    }
}
