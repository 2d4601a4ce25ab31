/*
 * Drives the menu scene. NGUI buttons reach the on* handlers by SendMessage, some with string
 * arguments taken from object names. The handlers switch between the main, garage, mission and
 * help panels, and choose a stage of 20 levels and a bike. Saved progress from cBikeGlobal decides
 * which level buttons and bikes are available, and starting a level stores its number globally
 * before loading GenerateLevel.
 */
using UnityEngine;

// m_menus[0] - Главное меню
// m_menus[1] - Гараж
// m_menus[2] - Миссии
// m_menus[3] - Помощь
public class cMenu : MonoBehaviour {
	public GameObject[] m_menus;
	public GameObject[] m_champStages;
	public GameObject[] m_bikesObjs;
	
	private int m_curStage = 0;
	private int m_numBikesAvailable = 0;
	
	// Use this for initialization
	void Start () {

		activateMenu(cBikeGlobal.m_curMenu);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void onStartGame() {
		activateMenu(2);
		// Stage = completed levels / 20, so 25 completed opens stage 1. acivateStage caps this at
		// 1.
		acivateStage(cBikeGlobal.loadProgress() / 20);
	}
	
	/// <summary>
	/// Only hides Lock images for unlocked bikes and never re-shows them, so locks rely on their
	/// scene default being active.
	/// </summary>
	private void onGarage() {
		activateMenu(1);
		m_numBikesAvailable = cBikeGlobal.numBikesUnlocked(cBikeGlobal.loadProgress());
		
		for (int i = 0; i < m_bikesObjs.Length; i++) {
			GameObject lockImage = m_bikesObjs[i].transform.FindChild("Lock").gameObject;
			
			if (i < m_numBikesAvailable) {
				lockImage.SetActive(false);
			}
		}
		
		activateBike(cBikeGlobal.m_curBikeIndex);
	}
	
	private void onExit() {
		Application.OpenURL(cBikeGlobal.m_url);
		Application.Quit();
	}
	
	private void onBackToMainMenu() {
		activateMenu(0);
	}
	
	private void onHelpContinue() {
		activateMenu(2);
	}
	
	// onStartLevel
	private void onStartLevel(string levelIndex) {
		int level = int.Parse(levelIndex);
		
		// Для первого уровня делаем исключение в виде обучения, если это первая миссия
		if (level == 1 && m_curStage == 0) {
			activateMenu(3);
			return;
		}
		
		int levelsInStage = 20;
		int difficulty = (m_curStage * levelsInStage) + level;
		
		Debug.Log("Stage " + m_curStage + " Level " + levelIndex + " Difficulty " + difficulty);
		
		cBikeGlobal.m_currentLevel = difficulty;
		
		 Application.LoadLevel("GenerateLevel");
	}
	
	// onHelpExit
	private void onHelpExit() {
		cBikeGlobal.m_currentLevel = 1;
		Application.LoadLevel("GenerateLevel");
	}
	
	// onSelectBike
	private void onSelectBike(string bikeIndexStr) {
		
		activateBike(int.Parse(bikeIndexStr) - 1);
	}
	
	// onStage
	private void onStage(string stageIndex) {
		acivateStage(int.Parse(stageIndex) - 1);
	}
	
	// Активация выбранного меню
	// index - номер меню
	private void activateMenu(int index) {
		for (int i = 0; i < m_menus.Length; i++) {
			if (i == index) {
				m_menus[i].SetActive(true);	
			} else {
				m_menus[i].SetActive(false);
			}
		}
		
		// Opening the mission panel always refreshes the level buttons from the saved progress.
		if (index == 2) {
			openMissionMenu();	
		}
	}
	
	// Активация выбранного мира
	// index - номер мира
	private void acivateStage(int index) {
		// Only the indexes 0 and 1 are reachable. Any higher stage is clamped to 1.
		if (index > 1) {
			index = 1;	
		}
		m_curStage = index;
		for (int i = 0; i < m_champStages.Length; i++) {
			if (i == index) {
				m_champStages[i].SetActive(true);
			} else {
				m_champStages[i].SetActive(false);
			}
		}
	}
	
	// Активация выбранного байка
	// bikeIndex - индекс байка
	private void activateBike(int bikeIndex) {
		cBikeGlobal.m_curBikeIndex = bikeIndex;
		
		for (int i = 0; i < m_bikesObjs.Length; i++) {
			GameObject button = m_bikesObjs[i].transform.FindChild("Button").gameObject;
			UICheckbox check = button.GetComponent<UICheckbox>();
			
			if (i == bikeIndex) {
				check.isChecked = true;
			} else {
				check.isChecked = false;
			}
		}
	}
	
	// Пройденные уровни показываем, для непройденных стираем кнопки
	private void openMissionMenu() {
		int numAvailableLevels = cBikeGlobal.loadProgress() + 1;
		
		// Only when the global menu index is 2 does this reselect the stage from progress.
		// Otherwise the current stage is kept.
		if (cBikeGlobal.m_curMenu == 2) {
			acivateStage((numAvailableLevels-1) / 20);
		}
		
		Debug.Log("PROGRESS LOADED! NEXT LEVEL " + numAvailableLevels);
		
		for (int stage = 0; stage < m_champStages.Length; stage++) {
			GameObject champObj = m_champStages[stage];
			Transform levelsTF = champObj.transform.FindChild("Levels");
			// Stages with no Levels child are skipped.
			if (!levelsTF) {
				continue;	
			}
			for (int level = 1; level <= 20; level++) {
				// Button objects are named with two digits, "01" to "20".
				string buttonName = "0" + level;
				if (level > 9) {
					buttonName = "" + level;
				}
				
				GameObject levelButton = levelsTF.FindChild(buttonName).FindChild("Button").gameObject;
				
				if (stage * 20 + level <= numAvailableLevels) {
					levelButton.SetActive(true);
				} else {
					levelButton.SetActive(false);
				}
			}
		}
	}
}
