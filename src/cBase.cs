/*
 * Runs the base screen. On Start it loads the current profile, shows the structures already built,
 * fills the resource label and the victory progress bar, and builds a lookup of building icons
 * from the scrollable buildings panel. Icons are shown, hidden or locked according to the
 * profile's buildings, each building's prerequisite and the player's resources. Hovering an icon
 * shows its description after a short delay, and clicking one buys the building, saves the profile
 * and refreshes the panel. The left and right buttons set a scroll direction that Update applies
 * to the panel, within the bounds that updateBuildingsPanel computes.
 */
using UnityEngine;
using System.Collections.Generic;

public class cBase : MonoBehaviour 
{
	// Public objects
	public GameObject m_baseObj;
	public GameObject m_missionObj;
	public GameObject m_baseStructure;
	public GameObject m_helpAfterFirstLevel;
	public GameObject m_dialogWin;
	
	public UILabel m_dialogLabel;
	public UILabel m_resLabel;
	public UISlider m_progressBar;
	public UILabel m_buildingDescLabel;
	
	/// <summary>
	/// Parent object of m_buildingDescLabel, shown and hidden as the building description popup.
	/// </summary>
	GameObject m_buildingDescWindow;
	
	public UIGrid m_buildingsPanel;

	// private fields
	cProfileManager m_prManager;
	cProfile m_profile;
	
	/// <summary>
	/// Holds -1, 0 or 1; the scroll button handlers set it and Update multiplies it into the
	/// panel's movement each frame.
	/// </summary>
	int m_scrollDir;
	
	/// <summary>
	/// Hover state: while it is true, Update adds frame time to m_mouseOnIconTime until the
	/// description popup is due.
	/// </summary>
	bool m_isMouseOnIcon;
	float m_mouseOnIconTime;
	
	/// <summary>
	/// Scroll limits for the panel's local x. Min is the starting, rightmost position, and max is
	/// equal to it or further left, because the panel moves left to reveal more icons.
	/// </summary>
	float m_buildingPanelMaxPos;
	float m_buildingPanelMinPos;	

	/// <summary>
	/// Cached child objects of one building icon in the buildings panel.
	/// </summary>
	class cIcon
	{
		public GameObject mainObj;
		public GameObject buttonObj;
		public GameObject lockObj;
		public UILabel priceLabel;
	}
	/// <summary>
	/// Building icons keyed by building sprite name; a building gets an entry only if its icon
	/// exists in the panel.
	/// </summary>
	Dictionary<string, cIcon> m_buldingsIcons;
	
	
	// Use this for initialization
	void Start () 
	{
		// Global data such as cGlobal.m_buldings must be ready before the icon lookup below reads
		// it.
		cGlobal.init();

		// activate all base objects
		m_baseObj.SetActive(true);
		m_baseStructure.SetActive(true);
		
		m_missionObj.SetActive(false);
		
		// disable building desk window and ....
		m_buildingDescLabel.text = string.Empty;
		
		// The description window is taken to be the label's parent, so the label must stay a
		// direct child of that window.
		m_buildingDescWindow = 
			m_buildingDescLabel.transform.parent.transform.gameObject;
		
		m_buildingDescWindow.SetActive(false);
		
		// prepare Building dictionary
		prepareBuldingIcons();
		
		// get current User profile from profile manager / xml file
		m_prManager = new cProfileManager();
		// The manager loads the profile file when it is constructed, and getCurrentProfile returns
		// the profile named as the saved last user.
		m_profile = m_prManager.getCurrentProfile();
		
		// show building that already builded
		LinkedList<string> builded = m_profile.buildings;
		foreach(string pr in builded)
		{
			showBuildingSprite(pr);
		}
		
		// update user resources and victory points form base state
		m_resLabel.text = string.Empty + m_profile.resources;
		// The progress bar shows victory points relative to cGlobal.m_maxVictoryValue.
		m_progressBar.sliderValue = m_profile.victory / cGlobal.m_maxVictoryValue;
		
		//update buildings panel 
		updateBuildingsPanel();
		
		// for buildings container scroll
		m_scrollDir = 0;
		
		m_isMouseOnIcon = false;
		m_mouseOnIconTime = 0.0f;
		
		// After exactly one completed level the help window appears first, and its OK handler then
		// opens the dialog. After exactly two, a story dialog appears directly. Any other count
		// shows neither.
		if(m_profile.numLevelsCompleted == 1)
		{
			m_helpAfterFirstLevel.SetActive(true);
		}
		else if(m_profile.numLevelsCompleted == 2)
		{
			m_dialogWin.SetActive(true);
			m_dialogLabel.text = "Есть хорошая новость - наши скауты нашли " + 
						"старый строительный кран. Мы планируем перетащить его " + 
						"сюда - с ним мы сможем значительно укрепить свои позиции. " + 
						"Ребятам понадобится твоя помощь - необходимо собрать еще " +
						"материалов, а также подавить трупаков в округе - наша " + 
						"бурная деятельность их явно привлекает.";
		}
	}	
	/// <summary>
	/// Handlers that take a string receive m_value from cButton's SendMessage.
	/// </summary>
	void onMainMenu(string param)
	{
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// Swaps the base view for the mission-choice view; onCancelMission swaps them back.
	/// </summary>
	void onMission(string param)
	{
		m_baseObj.SetActive(false);
		m_missionObj.SetActive(true);
	}
	/// <summary>
	/// Looks only at the direct children of trObj and returns the first whose name matches exactly,
	/// or null.
	/// </summary>
	GameObject findObject(string spriteName, Transform trObj)
	{
		foreach(Transform tr in trObj)
		{
			if(tr.name == spriteName)
			{
				return tr.gameObject;
			}
		}
		return null;
	}
	
	/// <summary>
	/// For each building in cGlobal.m_buldings, finds the panel icon named after its spriteName and
	/// caches that icon's Butt, Lock and Price children. Buildings with no icon are skipped.
	/// </summary>
	void prepareBuldingIcons()
	{
		m_buldingsIcons = new Dictionary<string, cIcon>();
		
		foreach(KeyValuePair<string, cBuilding> keyVal in cGlobal.m_buldings)
		{
			cBuilding building = keyVal.Value;
			
			// find building object	
			GameObject buildingObj = findObject(building.spriteName, 
				m_buildingsPanel.transform);
			
			if(buildingObj)
			{
				cIcon item = new cIcon();
			
				item.mainObj = buildingObj;
				
				// find child objects for building object
				item.buttonObj = findObject("Butt", buildingObj.transform);
				item.lockObj = findObject("Lock", buildingObj.transform);
				item.priceLabel = findObject("Price", buildingObj.transform).GetComponent<UILabel>();
				
				if(item.buttonObj == null)
				{
					Debug.Log(building.spriteName + " no button object founded!");
				}
				if(item.lockObj == null)
				{
					Debug.Log(building.spriteName + " no lock object founded!");
				}
				if(item.priceLabel == null)
				{
					Debug.Log(building.spriteName + " no price label founded!");	
				}
					
				// Price text is set once here; updateBuildingsPanel refreshes the lock state
				// later.
				item.priceLabel.text = string.Empty + building.price;
				m_buldingsIcons.Add(building.spriteName, item);
			}
		}
	}
	void showBuildingSprite(string buildingSpriteName)
	{
		GameObject buildingSprite = findObject(buildingSpriteName, 
			m_baseStructure.transform);
			
		if(buildingSprite)
		{
			buildingSprite.SetActive(true);
		}		
	}
	/// <summary>
	/// Toggles an icon's lock overlay. The name must be a key of m_buldingsIcons, or the dictionary
	/// indexer throws KeyNotFoundException.
	/// </summary>
	void lockBuildingIcon(string buildingSpriteName, bool isLocked)
	{
		cIcon baseIcon = m_buldingsIcons[buildingSpriteName];
		if(isLocked)
		{
			baseIcon.lockObj.SetActive(true);
		}
		else
		{
			baseIcon.lockObj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Recomputes which icons are visible and which are locked, then lays out the grid again and
	/// recomputes the scroll limits. It runs at the end of Start's setup and after each purchase.
	/// </summary>
	void updateBuildingsPanel()
	{
		int numEnableIcons = m_buldingsIcons.Count;
		foreach(KeyValuePair<string, cIcon> keyVal in m_buldingsIcons)
		{
			string buildingSpriteName = keyVal.Key;
			cIcon baseIcon = keyVal.Value;
			
			cBuilding building = cGlobal.m_buldings[buildingSpriteName];
			
			// Each icon is re-enabled first, so an icon hidden by an earlier call can reappear.
			baseIcon.mainObj.SetActive(true);
			
			// building icon already builded?
			if(m_profile.isBuilded(buildingSpriteName) == true)
			{
				baseIcon.mainObj.SetActive(false);
				numEnableIcons --;
				continue;
			}
			
			// The value "none" means the building has no prerequisite. Otherwise its icon stays
			// hidden until the prerequisite building is owned.
			if(building.preBuild != "none")
			{
				if(m_profile.isBuilded(building.preBuild) == false)
				{
					baseIcon.mainObj.SetActive(false);
					numEnableIcons --;
					continue;
				}
			}
			
			// Lock building
			bool isLocked = false;
			// Affordable icons are unlocked; unaffordable ones stay visible but show the lock
			// overlay.
			if(building.price > m_profile.resources)
			{
				isLocked = true;
			}
			lockBuildingIcon(buildingSpriteName, isLocked);
		}
		
		// Reposition lays out only the active icons, so it has to run after the visibility changes
		// above.
		m_buildingsPanel.Reposition();
		
		
		m_buildingPanelMinPos = -208.0f;
		// Six icons fit without scrolling, and each extra icon pushes the left limit one cell
		// further, plus a margin of cellWidth / 3.5. Example: 8 visible icons with cellWidth 100
		// give -208 - 200 - 28.57 = -436.57.
		m_buildingPanelMaxPos = m_buildingPanelMinPos - 
			(numEnableIcons - 6) * m_buildingsPanel.cellWidth - 
			(m_buildingsPanel.cellWidth / 3.5f);
			
		// With fewer than six icons, max equals min, so the panel cannot scroll.
		if(numEnableIcons - 6 < 0)
		{
			m_buildingPanelMaxPos = m_buildingPanelMinPos;
		}
	}
	
	/// <summary>
	/// The sender is the icon's button, and its parent is named after the building sprite. The
	/// popup appears only once Update has counted 0.35 s of hover.
	/// </summary>
	void onIconOver(GameObject sender)
	{
		string buildingSpriteName = sender.transform.parent.gameObject.name;
		
		cBuilding building = cGlobal.m_buldings[buildingSpriteName];
		
		// Show description window
		m_isMouseOnIcon = true;
		m_mouseOnIconTime = 0.0f;
		
		m_buildingDescLabel.text = building.name + "\n" + building.description;
	}
	/// <summary>
	/// Hides the popup at once and cancels any pending hover timer.
	/// </summary>
	void onIconOut(GameObject sender)
	{
		string buildingSpriteName = sender.transform.parent.gameObject.name;
		
		cBuilding building = cGlobal.m_buldings[buildingSpriteName];
		
		m_buildingDescWindow.SetActive(false);
		
		m_isMouseOnIcon = false;
		m_mouseOnIconTime = 0.0f;	
	}
	/// <summary>
	/// Buys the clicked building if the player can afford it: deducts the price, records the
	/// building in the profile and saves, then refreshes the base view. A click the player cannot
	/// afford does nothing.
	/// </summary>
	void onIconClick(GameObject sender)
	{
		string buildingSpriteName = sender.transform.parent.gameObject.name;
		
		cBuilding building = cGlobal.m_buldings[buildingSpriteName];
		
		// check if enouph money to build that
		if(building.price > m_profile.resources)
		{
			return;
		}
		
		// spend that resources
		m_profile.resources -= building.price;
		 
		// add new builded building
		m_profile.buildings.AddLast(buildingSpriteName);
		// Saving here stores the purchase immediately, even if the player leaves the scene next.
		m_prManager.save();
		
		// show builded building on base screen
		showBuildingSprite(buildingSpriteName);
	
		//update buildings panel 
		updateBuildingsPanel();
		
		// update user resources
		m_resLabel.text = string.Empty + m_profile.resources;
		
		// disable description window
		m_buildingDescWindow.SetActive(false);
		
		// show stately message as dialog window
		m_dialogWin.SetActive(true);
		
		m_dialogLabel.text = building.messageAfterBuild;
	}
	
	/// <summary>
	/// The press and release handlers drive m_scrollDir, and onScrollRelease stops the scroll.
	/// </summary>
	void onLeftPress(GameObject sender)
	{
		m_scrollDir = -1;
	}
	void onRightPress(GameObject sender)
	{
		m_scrollDir = 1;
	}	
	void onScrollRelease(GameObject sender)
	{
		m_scrollDir = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Scroll on buildings panel
		Vector3 scrollPos = m_buildingsPanel.transform.localPosition;
		// Moves the panel 100 units per second in the pressed direction, then clamps it between
		// m_buildingPanelMaxPos and m_buildingPanelMinPos.
		scrollPos.x += Time.deltaTime * 100.0f * m_scrollDir;
		
		if(scrollPos.x > m_buildingPanelMinPos)
		{
			scrollPos.x = m_buildingPanelMinPos;
		}
		else if(scrollPos.x < m_buildingPanelMaxPos)
		{
			scrollPos.x = m_buildingPanelMaxPos;
		}
		m_buildingsPanel.transform.localPosition = scrollPos;
		
		// check if mouse on icon
		if(m_isMouseOnIcon == true)
		{
			m_mouseOnIconTime += Time.deltaTime;
			// After 0.35 s of continuous hover the popup is shown and the flag is cleared, so this
			// happens once per hover.
			if(m_mouseOnIconTime > 0.35f)
			{
				m_buildingDescWindow.SetActive(true);
				m_isMouseOnIcon = false;
			}
		}
	}
	
	void onCancelMission(string param)
	{
		m_baseObj.SetActive(true);
		m_missionObj.SetActive(false);
	}
	
	/// <summary>
	/// Each mission button stores its mission type in cGlobal.m_missionType, which the Game scene
	/// reads when it starts.
	/// </summary>
	void onStartResourceMission(string param)
	{
		cGlobal.m_missionType = cMissionType.missionResources;
		startGame();
	}
	void onStartRescueMission(string param)
	{
		cGlobal.m_missionType = cMissionType.missionResque;
		startGame();
	}
	void onStartHuntMission(string param)
	{
		cGlobal.m_missionType = cMissionType.missionZombie;
		startGame();
	}
	
	void startGame()
	{
		Application.LoadLevel("Game");
	}
	
	/// <summary>
	/// Closes the first-level help and shows the engineer's greeting dialog in its place.
	/// </summary>
	void onHelpOk(GameObject sender)
	{
		m_helpAfterFirstLevel.SetActive(false);
		
		m_dialogWin.SetActive(true);
		m_dialogLabel.text = "Приветствию в нашей скромной крепости. Меня зовут Кетрин - " + 
				"я инженер и управляющий хозяйственной частью, так сказать.  " + 
				"К нам только-что присоединилась группа беженцев, и мы планируем " + 
				"основательно обосноваться тут. Так-что, если готов помочь, есть " + 
				"как-раз подходящее задание для тебя и твоего грузовика.";
	}
}
