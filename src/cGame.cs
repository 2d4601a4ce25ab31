/*
 * Builds and runs one mission level. Start loads the profile, chains tile prefabs into a track
 * whose length grows with victory points, and records where obstacle cars will go. Shortly after
 * the level starts, Update spawns those cars and scatters bonuses along the track, in proportions
 * set by the current mission type. While in play mode, each frame tracks the car's progress toward
 * the end tile. Reaching it pays rewards into the saved profile, while the car's death triggers an
 * explosion and a failure window. A mode enum then waits about a second before freezing time.
 */
using UnityEngine;
using System.Collections.Generic;

public class cGame : MonoBehaviour
{
	public GameObject m_gameGUIObj;
	
	public GameObject m_tileContainer;
	public GameObject m_car;
	
	public GameObject m_winPause;
	public GameObject m_winLevelDone;
	public GameObject m_winFail;
	public GameObject m_helpWin;
	
	public GameObject m_dialogWin;
	public UILabel m_resourcesLabel;
	public UILabel m_humansLabel;
	public UILabel m_zombiesLabel;
	
	public UISlider m_levelProgress;
	
	//bonuses and obtacles
	public GameObject 	m_bonusResources;
	public GameObject[] m_bonusHuman;
	public GameObject[] m_bonusZombie;

	public GameObject[] m_carsPrefabs;
	
	// private fields
	float m_startX;
	float m_endX;
	
	cProfileManager m_prManager;
	cProfile m_profile;
	
	float m_timeFromStartLevel;
	
	bool m_isNeddAddBonuses;
	
	/// <summary>
	/// Start positions of the tiles that get an obstacle car; generateLevel fills this list and
	/// generateObjects consumes it.
	/// </summary>
	LinkedList<Vector2> m_objectsPosition;
	
	/// <summary>
	/// Countdowns in seconds for the two delayed end states. They are counted down with
	/// Time.deltaTime, so they do not advance while the time scale is 0.
	/// </summary>
	float m_waitAfterDeathBeforeShowWindow = 1.0f;
	float m_waitBeforeLevelDone = 1.0f;
	CarController2D m_carController;

	eGameMode m_gameMode;
	
	/// <summary>
	/// ePlay leads either to eWaitBeforeLevelDone and then eLevelDone, or to eDeadWaitForFade and
	/// then eDead. eLevelDone and the move into eDead both freeze time.
	/// </summary>
	enum eGameMode
	{
		ePlay,
		eWaitBeforeLevelDone,
		eLevelDone,
		eDeadWaitForFade,
		eDead
	}

	// Use this for initialization
	void Start () 
	{
		cGlobal.init();
		// Falls back to the resource mission when no mission type was chosen beforehand.
		if(cGlobal.m_missionType == null) 
		{
			cGlobal.m_missionType = cMissionType.missionResources;
		}
		// Rewards are counted per level, so the tally is cleared on entry.
		cGlobal.m_levelRewards.reset();
		
		m_carController = m_car.GetComponent<CarController2D>();
		m_carController.m_isDead = false;
				
		m_objectsPosition = new LinkedList<Vector2>();
		
		m_prManager = new cProfileManager();
		m_profile = m_prManager.getCurrentProfile();
		
		// activate all base objects
		
		m_gameGUIObj.SetActive(true);
		m_winPause.SetActive(false);
		m_winLevelDone.SetActive(false);	
			
		generateLevel();
		
		// Read after generateLevel, which places the first tile at the origin; progress and bonus
		// spacing are both measured from this point.
		m_startX = m_car.transform.position.x;
		
		m_isNeddAddBonuses = true;
		
		// The first play ever shows the help window with time frozen, and onHelpOk resumes it.
		if(m_profile.numLevelsCompleted == 0)
		{
			m_helpWin.SetActive(true);
			Time.timeScale = 0;
		}
		m_gameMode = eGameMode.ePlay;
		
		Debug.Log("------------------START LEVEL ------------------");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_gameMode == eGameMode.ePlay)
		{
			m_timeFromStartLevel += Time.deltaTime;
			// Cars and bonuses are spawned once, on the first play frame after 0.1 s of level time
			// rather than in Start. Bonus placement raycasts against the tiles.
			if((m_isNeddAddBonuses == true)&&(m_timeFromStartLevel > 0.1f))
			{
				generateObjects();
				generateBonuses();
				m_isNeddAddBonuses = false;
			}
	
			// Fraction of the track covered, clamped to [0, 1]. For example, a start of 0, an end
			// of 200 and the car at 50 give 0.25.
			float progress = (m_car.transform.position.x - m_startX) / (m_endX - m_startX);
			if(progress < 0)
			{
				progress = 0;
			}
			else if(progress > 1)
			{
				progress = 1;
			}
			m_levelProgress.sliderValue = progress;
	
			// Pausing freezes time but leaves the mode at ePlay; onResume restores normal time.
			if(Input.GetKey(KeyCode.P))
			{
				// pause
				m_winPause.SetActive(true);
				Time.timeScale = 0;
			}
			
			// make level done conditions
			if(progress == 1.0f)
			{
				// level done!!!	
				m_winLevelDone.SetActive(true);
				// The clamp makes progress exactly 1.0 once the car passes m_endX. Switching the
				// mode here means the rewards below are paid only once.
				m_gameMode = eGameMode.eWaitBeforeLevelDone;
				
				// calculate and get rewards
				int resources = cGlobal.m_levelRewards.resourcesCollected * cGlobal.m_resourcesPerBonus;
				
				// Victory points come from rescued humans and killed zombies.
				int victory = 
					cGlobal.m_levelRewards.humanResued * cGlobal.m_victoryPerHuman + 
					cGlobal.m_levelRewards.zombieKilled * cGlobal.m_victoryPerZombie;
					
				m_profile.resources += resources;
				
				// limit vicotry value for each level
				int limit = m_profile.getVictoryLimit();
				// The cap applies to the total, not to the gain. The limit is 2000 plus each owned
				// building's victoryLimit; for example, two buildings at 500 each give 3000.
				m_profile.victory += victory;
				if(m_profile.victory > limit)
				{
					m_profile.victory = limit;
				}
				
				// save progress
				m_profile.numLevelsCompleted ++;
				// Saving here stores the rewards and the completed-level count before the player
				// answers any window.
				m_prManager.save();
				
				// show rewards
				m_resourcesLabel.text = string.Empty + resources;
				m_humansLabel.text = string.Empty + cGlobal.m_levelRewards.humanResued;
				m_zombiesLabel.text = string.Empty + cGlobal.m_levelRewards.zombieKilled;
	
				cGlobal.m_levelRewards.reset();
			}
			else if(m_carController.m_isDead == true)
			{
				// Leaving ePlay ensures the dead car, the explosion and the failure window are set
				// up only once.
				m_gameMode = eGameMode.eDeadWaitForFade;
				
				// show death
				GameObject deadCar = m_car.transform.Find("Dead").gameObject;
				if(deadCar)
				{
					deadCar.SetActive(true);
				}
				
				// explosion !!!!
				GameObject explosion = Instantiate(cGlobal.m_carExplosionPrefab) as GameObject;
				explosion.transform.position = m_car.transform.position;
				
				// show failed window
				m_winFail.SetActive(true);
			}
		}
		else if(m_gameMode == eGameMode.eLevelDone)
		{
			// Freezes the game once the one-second wait after completion has run out.
			Time.timeScale = 0;
		}
		else if(m_gameMode == eGameMode.eDeadWaitForFade)
		{
			// need for wait some time before exit from level 
			// for dead shit
			m_waitAfterDeathBeforeShowWindow -= Time.deltaTime;
			if(m_waitAfterDeathBeforeShowWindow <= 0.0f)
			{
				m_gameMode = eGameMode.eDead;
				Time.timeScale = 0;
			}
		}
		else if(m_gameMode != eGameMode.eDead)
		{
			// need for wait some time before show level done 
			// window from progress 100% moment
			if(m_gameMode == eGameMode.eWaitBeforeLevelDone)
			{
				m_waitBeforeLevelDone -= Time.deltaTime;
				if(m_waitBeforeLevelDone <= 0.0f)
				{
					m_gameMode = eGameMode.eLevelDone;
				}
			}
		}
	}
	
	/// <summary>
	/// Every handler that loads a scene first resets timeScale to 1, because pause and the end
	/// states leave it at 0.
	/// </summary>
	void onLevelDone(GameObject sender)
	{
		Time.timeScale = 1.0f;
		Application.LoadLevel("Base");	
	}
	
	/// <summary>
	/// Until a level has been completed, a failure replays the Game scene instead of returning to
	/// the base.
	/// </summary>
	void onLevelFail(GameObject sender)
	{
		Time.timeScale = 1.0f;
		if(m_profile.numLevelsCompleted == 0)
		{
			// load this level once again
			Application.LoadLevel("Game");
		}
		else
		{
			Application.LoadLevel("Base");
		}
	}
	
	void onResume(GameObject sender)
	{
		Time.timeScale = 1.0f;
		m_winPause.SetActive(false);
	}
	
	void onCancelMission(GameObject sender)
	{
		Time.timeScale = 1.0f;
		Application.LoadLevel("Base");
	}
	
	void onMainMenu(GameObject sender)
	{
		Time.timeScale = 1.0f;
		Application.LoadLevel("MainMenu");
	}
	
	
	// PRIVATE METHODS
	void generateLevel()
	{
		// Tiles are chained from the origin: addTile returns the position of each new tile's
		// Pivot, which becomes the next tile's position. Group 2 supplies the first and last
		// tiles.
		Vector3 tilePos = new Vector3(0.0f, 0.0f, 0.0f); 
		
		// add begin tile
	 	tilePos = addTile(cGlobal.m_tileGroups[2].m_tiles[0].tilePrefab, tilePos);
		
		
		// generate substate tile
		float progress = m_profile.victory / cGlobal.m_maxVictoryValue;
		
		// The level length interpolates between the minimum and maximum by victory progress. For
		// example, min 20, max 60 and progress 0.5 give 40 tiles.
		int maxNumTiles = (int)
			(cGlobal.m_minLevelLength + 
			 progress * (cGlobal.m_maxLevelLength - cGlobal.m_minLevelLength));
		
		
		Debug.Log("Number of tiles: " + maxNumTiles);
		
		// Tiles come in runs of up to 10 from one group. 40 tiles give 4 groups, and 25 give 3
		// (10, 10 and 5), with the break below ending the last run early.
		int maxGroups = Mathf.CeilToInt(maxNumTiles / 10.0f);
		// The integer Random.Range excludes its upper bound, so the starting group is drawn from 0
		// to Length-2. The wrap below also keeps the index under Length-1.
		int tileGroup = Random.Range(0, cGlobal.m_tileGroups.Length - 1);
		
		int numTilesAdded = 0;
		// randomize tile and select necessary to victory points
		for(int group = 0; group < maxGroups; group++)
		{
			for(int i=0; i<10; i++)
			{
				// If this group of cars - add object (car, rock etc) at the beginning of this tile
				if(tileGroup == 0)
				{
					// In group 0, every tile after the first of the run gets a roll, at roughly
					// even odds, for an obstacle car at its start.
					if(i > 0)
					{
						int roll = Random.Range(1, 100);
						if(roll > 50)
						{
							m_objectsPosition.AddLast(new Vector2(tilePos.x, tilePos.y));
						}
					}
				}
				
				int index = -1;
				// Redraws until it finds a tile whose difficulty is no higher than the player's
				// victory points.
				while(index == -1)
				{
					index = Random.Range(0, cGlobal.m_tileGroups[tileGroup].m_tiles.Length);
					
					if(cGlobal.m_tileGroups[tileGroup].m_tiles[index].difficulty > m_profile.victory)
					{
						index = -1;
					}
				}
				
				tilePos = addTile(cGlobal.m_tileGroups[tileGroup].m_tiles[index].tilePrefab, tilePos);		
				numTilesAdded ++;
				
				if(numTilesAdded == maxNumTiles) break;				
			}
			
			tileGroup ++;
			if(tileGroup >= cGlobal.m_tileGroups.Length - 1)
			{
				tileGroup = 0;
			}
		}
		
		// end X position
		m_endX = tilePos.x;
		
		// add ending tile
		tilePos = addTile(cGlobal.m_tileGroups[2].m_tiles[1].tilePrefab, tilePos);
	}
	
	/// <summary>
	/// Instantiates the tile under m_tileContainer at pos and returns the world position of its
	/// Pivot child, where the next tile starts.
	/// </summary>
	Vector3 addTile(GameObject tilePrefab, Vector3 pos)
	{
		GameObject newTile  = Instantiate(tilePrefab) as GameObject;
		newTile.transform.parent = m_tileContainer.transform;
		newTile.transform.position = pos;
		
		return newTile.transform.Find("Pivot").transform.position;
	}
	
	/// <summary>
	/// Spawns a random car prefab 2 units above each recorded tile start.
	/// </summary>
	void generateObjects()
	{
		foreach(Vector2 objectPos in m_objectsPosition)
		{
			Vector3 pos = new Vector3(objectPos.x, objectPos.y + 2.0f, 0.0f);
		
			
			int index = Random.Range(0, m_carsPrefabs.Length);
			GameObject obj = Instantiate(m_carsPrefabs[index]) as GameObject;
			
			obj.transform.position = pos;
			obj.transform.parent = m_tileContainer.transform;
		}
	}
	/// <summary>
	/// Splits the track into 2-unit slots, keeps the first and last slots empty, and drops bonuses
	/// onto the ground in random free slots. Example: a 100-unit track gives 50 slots, 48 of them
	/// usable. A density of 0.5 then gives 24 bonuses, and percents of 0.5 and 0.25 give 12
	/// resources, 6 humans and the remaining 6 zombies.
	/// </summary>
	void generateBonuses()
	{
		float offsetX = 2.0f;
		int numBonusesPoints = (int)((m_endX - m_startX) / offsetX);
		bool[] bonusesAlreadyPlaced = new bool[numBonusesPoints];
		
		// when we randomisez 'type' of bonus - set 'chance' how often that type
		// of bonus will be random selected
		int totalBonuses = (int)((numBonusesPoints-2) * cGlobal.m_bonusDensity);
		
		int numResourceBonuses = Mathf.FloorToInt(totalBonuses * cGlobal.m_missionType.m_resoucePercent);
		int numHumanBonuses = Mathf.FloorToInt(totalBonuses * cGlobal.m_missionType.m_humanPercent);
		// Zombies take the remainder, so rounding down the other two counts never loses a bonus.
		int numZombieBonuses = totalBonuses - numResourceBonuses - numHumanBonuses;		
		
		int generationStateIndex = 0;// 0 - resoucres
						  // 1 - humans
						  // 2 - zombie? haha
		int[] typeAmount = new int[3] 
			{ numResourceBonuses, 
			  numHumanBonuses, 
			  numZombieBonuses };
		
		Debug.Log("Num bonus points: " + (numBonusesPoints-2));
		Debug.Log("Resources: " + numResourceBonuses + " Human: " + numHumanBonuses + " Zombie: " + numZombieBonuses + 
				  " Total: " + totalBonuses);
		
		// start cycle through all bonuses points exclude first and last places
		for(int i=1; i<=totalBonuses; i++)
		{
			// Range(1, n-1) yields slots 1 to n-2, and redrawing until a free slot turns up keeps
			// one bonus per slot.
			int randPlacePoint = Random.Range(1, numBonusesPoints - 1);
			while(true)
			{
				randPlacePoint = Random.Range(1, numBonusesPoints - 1);
				if(bonusesAlreadyPlaced[randPlacePoint] == false) break;
			}
			bonusesAlreadyPlaced[randPlacePoint] = true;
			
			// place bonus
			GameObject bonus = null;
			Vector3 dropPos = new Vector3(m_startX + randPlacePoint * offsetX, 100.0f, 0.0f); 
			
			// Casts down from y = 100 to find the ground and places the bonus 1.2 units above the
			// hit. On a miss it retries 0.3 units to the right, and if that also misses, the bonus
			// keeps the high drop position.
			RaycastHit2D hit = Physics2D.Raycast(dropPos, -Vector2.up);
			if(hit.collider != null) 
			{
				dropPos = hit.point + new Vector2(0.0f, 1.2f);
			}
			else
			{
				dropPos.x += 0.3f;
				hit = Physics2D.Raycast(dropPos, -Vector2.up);
				
				if(hit.collider != null) 
				{
					dropPos = hit.point + new Vector2(0.0f, 1.2f);
				}
				else
				{
					Debug.Log("NO COLLISION!");
				}
			}
			
			// pass over the types with none (left) to place
			while(typeAmount[generationStateIndex] == 0) generationStateIndex ++;
			// Bonus types are placed in order: all resources first, then humans, then zombies,
			// skipping any type whose count is zero.
			if(generationStateIndex == 0)
			{
				bonus = Instantiate(m_bonusResources) as GameObject;
				// Random.Range(1, 4) enables one of the children Ico1, Ico2 or Ico3.
				int img = Random.Range(1, 4);
				bonus.transform.Find("Ico" + img).transform.gameObject.SetActive(true);
			}
			else if(generationStateIndex == 1)
			{
				int rand = Random.Range(0, m_bonusHuman.Length);
				bonus = Instantiate(m_bonusHuman[rand]) as GameObject;
			}
			else
			{
				int rand = Random.Range(0, m_bonusZombie.Length);
				bonus = Instantiate(m_bonusZombie[rand]) as GameObject;
			}
			bonus.transform.position = dropPos;
			bonus.transform.parent = m_tileContainer.transform;

			
			// count resource bonus for correct placement
			typeAmount[generationStateIndex] --;
			// Moving on when a type's count reaches zero keeps the skip loop above from stopping
			// on a spent type.
			if(typeAmount[generationStateIndex] == 0)
			{
				generationStateIndex ++;
			}
		}	
	}
	
	// UI events
	void onHelpOk(GameObject sender)
	{
		// Hides the help window, shows the dialog window and restores normal time after the
		// first-play pause.
		m_helpWin.SetActive(false);
		
		m_dialogWin.SetActive(true);
		Time.timeScale = 1;
	}
}
