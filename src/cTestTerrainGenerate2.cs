/** IMPORTS ??? **/
using UnityEngine;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;
/** IMPORTS ??? **/

/**
 * Класс отвечает за отрисовку уровней (процедурно или по XML)
 * @in-gui: стартовая сцена
 */
public class cTestTerrainGenerate2 : MonoBehaviour {
	public Ferr2DT_PathTerrain m_terrain;
	public UISlider m_progressBar;

	public GameObject m_background;
	public GameObject m_start;
	public GameObject m_finish;

	public Color[] m_tintColors;
	public int m_curTint;


	/** EYE CANDIES **/
	public cEyeCandy[] m_eyeCandies;
	/** EYE CANDIES **/

	/** STUFF **/
	public cPhysicObjectPack m_physicsObjects;
	public cDecorationsPack m_inFrontDecors;
	public cDecorationsPack m_behindDecors;
	/** STUFF  **/

	/** OBSTACLES **/
	public cObstaclesPack m_slopesObstacles;
	public cObstaclesPack m_middleObstacles;
	public cObstaclesPack m_singleObstacles;
	/** OBSTACLES **/

	/** GUI **/
	public GameObject m_guiLevelDone;
	public GameObject m_guiLevelFail;
	public GameObject m_guiStageDone;
	public GameObject m_guiPause;
	public GameObject[] m_guiBikes;
	public UILabel  m_timeLabel;
	/** GUI **/

	/** SOUNDS **/
	public AudioClip[] m_ramSounds;
	/** SOUNDS **/

	// ===========================================================

	/** Параметры генерации уровня на основе сложности **/
	private int m_curDifficulty;
	/** Параметры генерации уровня на основе сложности **/

	/** Игрок и его контроллер **/
	private GameObject m_car;
	private CarController2D m_carController;
	private bool m_isNeedResetCar;
	private Vector3 m_carResetPos;
	/** Игрок и его контроллер **/

	/** Контейнеры **/
	private GameObject m_decorContainer;
	private GameObject m_obstaclesContainer;
	private GameObject m_physicsObjectsContainer;
	/** Контейнеры **/

	/** Доп. параметры для игрока **/
	private float m_startX;
	private float m_endX;
	private float m_timeToDeath;
	private float m_timeFly;
	/** Доп. параметры для игрока **/

	/** Время состояния уровня **/
	private float m_lvlTime;
	/** Время состояния уровня **/

	/** Sounds **/
	private AudioSource m_sndSource;
	private cBikeEngineSoundCtrl m_bikeEngineSoundCtrl;
	/** Sounds **/

	/** Вершины ландшафта **/
	private List<Vector2> m_groundPoints;
	/** Вершины ландшафта **/

	/** EYE CANDIES **/
	private float m_eyeCandyStart;
	private float m_eyeCandyEnd;
	/** EYE CANDIES **/

	/** Старт задания
	 */
	void Start () {
		/** Установка игровых параметров**/
		m_lvlTime = 0;

		cBikeGlobal.m_isDeathTriggerOn = false; //Проверка столкновения для триггера
		m_timeToDeath = 0;

		cBikeGlobal.m_isRaceOver = false; //Заезд закончен
		/** Установка игровых параметров**/




		/** Скорректируем GUI для окончания дистанции**/
		m_guiLevelDone.SetActive(false);
		m_guiLevelFail.SetActive(false);
		m_guiPause.SetActive(false);
		/** Скорректируем GUI для окончания дистанции**/




		/** Генерация точек ландшафта **/
		List<Vector2> path1 = new List<Vector2>();
		if(cBikeGlobal.m_isGenerateLevel){
			Debug.Log("GENERATE LEVEL: " + cBikeGlobal.m_currentLevel);

			/** Создадим параметры эксземпляра на основе текущего уровня **/
			m_curDifficulty = cBikeGlobal.m_currentLevel;
			cDifficulty curDiff = createDifficultyObject(m_curDifficulty);
			cEyeCandy levelEyeCandy = isEyeCandyLevel(m_curDifficulty);
			/** Создадим параметры эксземпляра на основе текущего уровня **/




			float startY = 0; //Самый низкий уровень

			float startRampLength = 50f;
			float endRampLength = 100f;
			path1.Add(new Vector2(0,0));
			path1.Add(new Vector2(startRampLength,0)); //СТАРТОВЫЙ ПРОЛЕТ
			path1.Add(new Vector2(startRampLength + startRampLength,0)); 


			/** Параметры случайной генераци **/
			float curLength = 0;
			float minDist = curDiff.minDist;
			float maxDist = curDiff.maxDist;
			float ang = curDiff.ang;

			bool isEyeCandyInserted = false;
			/** Параметры случайной генераци **/
			
			while (curLength < curDiff.levelLength) {
				Vector2 rampDot = path1[path1.Count - 1];
				Vector2 randomDot = new Vector2(0,0);

				float curAng = ang;
				int curSign = 1; // 1 - raise, -1 - decline
				if(Random.Range(0,100) < 50) // 50% decline
					curSign = -1;

				/** Random Pos - Dists**/
				float distToLast = Random.Range(minDist, maxDist);
				float distHeight = Random.Range(0,curAng) * curSign;

				float heightToLast = distToLast * Mathf.Tan(distHeight * Mathf.PI/180);
				/** Random Pos - Dists**/

				randomDot.x = rampDot.x + distToLast;
				randomDot.y = rampDot.y + heightToLast;


				/** EyeCandy **/
				float eyeCandyDist = 20;
				if(levelEyeCandy != null && !isEyeCandyInserted && 
				   curLength >= curDiff.levelLength / 2 - (eyeCandyDist/2)){

					randomDot.x = rampDot.x + eyeCandyDist;
					randomDot.y = rampDot.y;

					m_eyeCandyStart = rampDot.x;
					m_eyeCandyEnd = randomDot.x;


					isEyeCandyInserted = true;
				}
				/** EyeCandy **/

				if(randomDot.y < startY)
					startY = randomDot.y;

				path1.Add(randomDot); //Добавим в массив

				curLength += distToLast;
			}


			/** ПОСТРОЕНИЕ ДОП. ОБЪЕКТОВ ДЛЯ ГОРИЗОНТАЛЬНЫХ МЕСТ НА ЗЕМЛЕ (GENERATE: background, start, finish) **/
			Vector3 background = m_background.transform.position;
			background.y = startY;
			m_background.transform.position = background;



			m_finish.transform.position = new Vector3(path1[path1.Count - 1].x + 0.25f * endRampLength, path1[path1.Count - 1].y, 0);
			path1.Add(new Vector2(path1[path1.Count - 1].x + endRampLength,path1[path1.Count - 1].y)); //Последний Ramp

			/** ПОСТРОЕНИЕ ДОП. ОБЪЕКТОВ ДЛЯ ГОРИЗОНТАЛЬНЫХ МЕСТ НА ЗЕМЛЕ (GENERATE: background, start, finish) **/




			buildTerrainByPoints(path1); //Построим по этим точкам




	
			/** УСТАНОВКА ДЕКОРАЦИЙ **/
			m_decorContainer = new GameObject();
			m_decorContainer.name = "Decorations";
			generateDecorations(path1, m_inFrontDecors);
			generateDecorations(path1, m_behindDecors, true); //z - сдвинутые
			/** УСТАНОВКА ДЕКОРАЦИЙ **/



			/** ПРЕПЯТСТВИЯ **/
			generateObstacles(path1, m_slopesObstacles, m_middleObstacles, m_singleObstacles, curDiff);
			generatePhysicsObjects(path1, m_physicsObjects, curDiff);
			/** ПРЕПЯТСТВИЯ **/

		}else{ //LOAD LEVEL!
			bool fromResources = true;
			string flevel = "level" + cBikeGlobal.m_currentLevel;
			Debug.Log("LOAD LEVEL: " + flevel + " From Resources: "+fromResources);
			
			path1 = loadLevel(flevel, fromResources);
		}

		m_groundPoints = path1; //Сохраняем ряд точек для создания уровней


		/** PLAYER PARAMS SET **/
		m_car = null;
		m_carController = null;
		m_carResetPos = new Vector3(path1[0].x + 50, path1[0].y + 5, 0);
		m_start.transform.position = new Vector3(path1[0].x + 50, path1[0].y, 0);
		m_isNeedResetCar = true;

		m_startX = m_carResetPos.x;
		m_endX = m_finish.transform.position.x;
		/** PLAYER PARAMS SET **/




		/** Создание источника звука **/
		m_sndSource = gameObject.AddComponent<AudioSource>();
		GameObject bikeEngineSound = GameObject.Find("BikeEngineSound");
		if(bikeEngineSound){
			m_bikeEngineSoundCtrl = bikeEngineSound.GetComponent<cBikeEngineSoundCtrl>();
		}
		/** Создание источника звука **/
	}

	/** Генерация декораций **/
	/** Если текущий уровень has EyeCandy - сгенерируем вместо текущей EyeCandy **/
	private void generateDecorations(List<Vector2> path, cDecorationsPack decPack, bool needEyeCandy = false){
		decPack.init(); //Parse XML

		/** Построение декораций на случайной дистанции**/
		float curLength = path[1].x + 20;
		while (true) {
			float diff = Random.Range(decPack.m_decorMin, decPack.m_decorMax); 
			curLength += diff;

			if(curLength > path[path.Count - 1].x) //Выходим?
				break;


			/** EyeCandy **/
			if(curLength >= m_eyeCandyStart && curLength <= m_eyeCandyEnd)
				continue; //Пропускаем центр
			/** EyeCandy **/


			RaycastHit2D hit;
			hit = Physics2D.Raycast(new Vector2(curLength,1000f), new Vector2(0,-1), 10000f);

			if(hit.collider){
				cDecoration decor = decPack.getRandomDecoration();

				float decorAng = decor.getRandomAngle();
				float decorScale = decor.getRandomScale();

				GameObject decorObj = Instantiate(decor.m_prefab) as GameObject;
				decorObj.transform.parent = m_decorContainer.transform;
				decorObj.transform.eulerAngles = new Vector3(0,0, decorAng);
				decorObj.transform.localScale = new Vector3(decorScale,decorScale,decorScale);


				/** Craete Color for tint decoration **/
				SpriteRenderer[] srs = decorObj.GetComponentsInChildren<SpriteRenderer>();
				foreach(SpriteRenderer sr in srs){
					sr.color = new Color(m_tintColors[m_curTint].r, m_tintColors[m_curTint].g, m_tintColors[m_curTint].b); //curTint //RGB
					sr.sortingOrder = decPack.m_zOrder;
				}
				/** Craete Color for tint decoration **/

				Vector3 pos = hit.point;
				pos += decPack.m_PosDelta; //Set Delta to position

				decorObj.transform.position = pos; //We hit the ground
			}else{
				Debug.Log("ERROR RAYCAST!");
			}
		}
		/** Построение декораций на случайной дистанции**/




		/** Generate Eye Candy **/
		cEyeCandy levelEyeCandy = isEyeCandyLevel(m_curDifficulty);
		if(levelEyeCandy != null && needEyeCandy){
			float decCenter = (m_eyeCandyStart + m_eyeCandyEnd) / 2;
			RaycastHit2D hit;
			hit = Physics2D.Raycast(new Vector2(decCenter,1000f), new Vector2(0,-1), 10000f);
			
			if(hit.collider){
				GameObject decorObj = Instantiate(levelEyeCandy.m_prefab) as GameObject;
				decorObj.name = "EyeCandies/"+decorObj.name;
				decorObj.transform.parent = m_decorContainer.transform;
				decorObj.transform.position = hit.point;
			}
		}
		/** Generate Eye Candy **/
	}

	/** Установка препятствий **/
	private void generateObstacles(List<Vector2> path, cObstaclesPack slopes, cObstaclesPack middle, cObstaclesPack single, cDifficulty diff){
		if(diff.obstMaxDist == 0)
			return;

		m_obstaclesContainer = new GameObject();
		m_obstaclesContainer.name = "Obstacles";

		/** Препятствия должны появляться по всей посчитанной траектории с промежутком между ними **/
		float curLength = path[1].x;
		float endLength = path[path.Count - 2].x;
		bool retry = false;

		int prevMiddle = -1;
		while (true) {
			if(!retry)
				curLength += Random.Range(diff.obstMinDist, diff.obstMaxDist); //Each length
			else
				curLength += 1; //If not spawn before


			if(curLength > endLength)
				break;

			/** EyeCandy **/
			if(curLength >= m_eyeCandyStart && curLength <= m_eyeCandyEnd)
				curLength = m_eyeCandyEnd + 1; //Пропускаем центр
			/** EyeCandy **/

			int curObstaclesNum = Random.Range(diff.minObstSegments, diff.maxObstSegments);
			retry = false;
			prevMiddle = -1; //New obst - new middle

			for(int iLayer = 0; iLayer < curObstaclesNum; iLayer++){
				if(curLength > endLength) //Out of area
					break;


				cObstacles curObst = null;
				float xmul = 1;
				if(iLayer == 0){ //Брусок снизу - нельзя проскочить
					curObst = slopes.m_obstacles[Random.Range(0, slopes.m_obstacles.Length)]; 

					if(curObstaclesNum == 1)
						curObst = single.m_obstacles[Random.Range(0, single.m_obstacles.Length)];
				}else{
					int nextMiddle = Random.Range(0, middle.m_obstacles.Length);
					while(nextMiddle == prevMiddle)
						nextMiddle = Random.Range(0, middle.m_obstacles.Length);

					prevMiddle = nextMiddle;
					curObst = middle.m_obstacles[nextMiddle]; //Может быть окончание и промежуток
				}


				/**Workaround**/
				GameObject obst = Instantiate(curObst.prefab) as GameObject; //Prefab
				Collider2D obstColider2d = obst.GetComponent<Collider2D>(); 
				
				float obstWidth = obstColider2d.bounds.size.x * xmul; //Тригонометрия неизвестна
				if(curObst.length != 0)
					obstWidth = curObst.length;

				float startObst = curLength;
				float endObst = curLength + obstWidth;

				RaycastHit2D hitStart, hitEnd;

				hitStart = Physics2D.Raycast(new Vector2(startObst,1000f), new Vector2(0,-1), 10000f); //Начало
				hitEnd = Physics2D.Raycast(new Vector2(endObst,1000f), new Vector2(0,-1), 10000f); //Конец

				float angTilt = (hitEnd.point.x - hitStart.point.x) / (hitEnd.point - hitStart.point).magnitude;
				angTilt = Mathf.Acos(angTilt) / Mathf.PI * 180;
				if(hitEnd.point.y < hitStart.point.y)
					angTilt = -angTilt;
				/**Workaround**/




				/** Slope-Angle check! **/
				bool needRetry = false;
				if(Mathf.Abs(angTilt) > 25f ||
				  (Mathf.Abs(angTilt) > 15f && hitEnd.point.y > hitStart.point.y)){

					obst.SetActive(false);
					needRetry = true;
				}
				/** Slope-Angle check! **/

				obst.transform.parent = m_obstaclesContainer.transform;
				Vector3 end = hitStart.point;
				obst.transform.position = end;
				obst.transform.eulerAngles = new Vector3(0, 0, angTilt);

				curLength += obstWidth;


				/** Если завалились - уберем и начнем заново! **/
				if(needRetry){
					retry = true;
					Destroy(obst);
					break;
				}
				/** Если завалились - уберем и начнем заново! **/
			}
		}
		/** Препятствия должны появляться по всей посчитанной траектории с промежутком между ними **/
	}

	/** Установка физических объектов **/
	private void generatePhysicsObjects(List<Vector2> path, cPhysicObjectPack pack, cDifficulty diff){
		pack.init(); //setup classes

		/** Параметры физического спавна **/
		float minDist = pack.m_minDist;
		float maxDist = pack.m_maxDist;

		if(diff.overridePhysicsObjects){ //Override params
			minDist = diff.physicsMinDist;
			maxDist = diff.physicsMaxDist;
		}

		if(maxDist == 0)
			return;

		/** Параметры физического спавна **/




		m_physicsObjectsContainer = new GameObject();
		m_physicsObjectsContainer.name = "Physics Objects";

		/** Препятствия должны появляться по всей посчитанной траектории с промежутком между ними **/
		float curLength = path[4].x;
		while (true) {
			float step = Random.Range(minDist, maxDist); //Each length between
			curLength += step;

			if(curLength > path[path.Count - 3].x)
				break;


			RaycastHit2D hit;
			hit = Physics2D.Raycast(new Vector2(curLength,1000f), new Vector2(0,-1), 10000f);
			
			if(hit.collider){
				cPhysicObject obj = pack.getRandomObject();
				GameObject physObj = Instantiate(obj.m_prefab) as GameObject;

				physObj.transform.parent = m_physicsObjectsContainer.transform;

				/** RGB **/
				SpriteRenderer[] srs = physObj.GetComponentsInChildren<SpriteRenderer>();
				foreach(SpriteRenderer sr in srs){
					sr.color = new Color(m_tintColors[m_curTint].r, m_tintColors[m_curTint].g, m_tintColors[m_curTint].b); //RGB
				}
				/** RGB **/

				Vector3 pos = hit.point;
				pos.y += 50;

				physObj.transform.position = pos; //We hit the ground
			}else{
				Debug.Log("ERROR RAYCAST!");
			}
		}
		/** Препятствия должны появляться по всей посчитанной траектории с промежутком между ними **/
	}
	
	
	/** Игровой цикл **/
	void Update () {
		if (Input.GetKeyDown (KeyCode.O)) {
			string levelName = "level"+cBikeGlobal.m_currentLevel+ ".xml";
			saveLevel(levelName);
			Debug.Log("LEVEL "+levelName+" SAVED");
		}

		/** Game Over **/
		if(cBikeGlobal.m_isRaceOver){
			if(cBikeGlobal.m_currentLevel % 20 == 0)
				m_guiStageDone.SetActive(true);
			else{
				m_guiLevelDone.SetActive(true);
				int newBikeIndex = cBikeGlobal.isOpenBike(cBikeGlobal.m_currentLevel);
				if(newBikeIndex > -1){ //Open Bikes not in Start Menu
					m_guiBikes[newBikeIndex].SetActive(true);
					cBikeGlobal.m_curBikeIndex = newBikeIndex + 1;
				}
			}

			if(m_bikeEngineSoundCtrl){
				m_bikeEngineSoundCtrl.playEngineSound(true);
			}

			if(Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Return))
				onLevelDone();
			return;
		}

		if(m_carController != null && m_carController.m_isDead){
			if(Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Return)){
				onLevelFail();
			}
		}

		if(m_isNeedResetCar){
			resetCar();
			m_isNeedResetCar = false;
		}
		/** Game Over **/




		/** Set Death **/
		if(cBikeGlobal.m_isDeathTriggerOn){ //Начался триггер
			m_timeToDeath += Time.deltaTime; //Add time

			Debug.Log(m_timeToDeath);
			if(m_timeToDeath > 0.5f && !m_carController.m_isDead){ //0.5 second delay
				Debug.Log("Death");
				
				m_carController.m_isDead  = true;
				m_guiLevelFail.SetActive(true);
			}
		}else{
			m_timeToDeath = 0; //Выключился - сбросили счетчик
		}
		/** Set Death **/



		/** Ram Sound trigger **/
		if(!m_carController.IsGrounded){ //Не на земле - засчитываем время
			m_timeFly += Time.deltaTime;
		}else{
			if(m_timeFly >= 0.15f){
				m_sndSource.clip = m_ramSounds[Random.Range(0, m_ramSounds.Length)]; //Set Ram Sound
				m_sndSource.Play();
			}
			m_timeFly = 0;
		}
		/** Ram Sound trigger **/



		/** Level Time **/
		m_lvlTime += Time.deltaTime;
		m_timeLabel.text = string.Empty + Mathf.FloorToInt(m_lvlTime);
		/** Level Time **/




		/** Camera follow **/
		float camZ = Camera.main.transform.position.z;
		Vector3 newCamPos = m_car.transform.position;
		newCamPos.z = camZ;



		Camera.main.transform.position = newCamPos;
		/** Camera follow **/
		
		

		/** Progress back **/
		float curX = newCamPos.x;

		float progress = (curX - m_startX) / (m_endX - m_startX);
		m_progressBar.sliderValue = progress;
		/** Progress back **/




		/** Android Quit **/
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.OpenURL(cBikeGlobal.m_url);
			Application.Quit();
		}
		/** Android Quit **/




		/** Engine Sound PlaySound **/
		if(m_bikeEngineSoundCtrl){
			m_bikeEngineSoundCtrl.playEngineSound(m_carController.m_isDead);
		}
		/** Engine Sound PlaySound **/
	}

	/** Генерация многоугольника + установка его нормалей **/
	private void buildTerrainByPoints(List<Vector2> path){
		float lowestPoint = path[0].y;
		foreach(Vector2 dot in path){
			if(dot.y < lowestPoint)
				lowestPoint = dot.y;
		}



		Vector2 firstPoint = new Vector2(path[0].x, lowestPoint - 20);
		Vector2 lastPoint = new Vector2(path[path.Count - 1].x, lowestPoint - 20);

		m_terrain.smoothPath = true;
		m_terrain.ClearPoints();

		m_terrain.AddPoint(firstPoint, -1); //addFirst
		foreach(Vector2 dot in path){
			m_terrain.AddPoint(dot, -1);
		}
		m_terrain.AddPoint(lastPoint, -1); //addLast



		m_terrain.vertexColor = new Color(m_tintColors[m_curTint].r, m_tintColors[m_curTint].g, m_tintColors[m_curTint].b); //curTint //RGB
		m_terrain.RecreatePath(true);
		m_terrain.RecreateCollider();
	}
	

	/** Сброс игрока **/
	private void resetCar(){
		if(m_car)
			DestroyImmediate(m_car.transform.parent.gameObject);

		/** Create New Car **/
		m_car = Resources.Load<GameObject>("Bike");
		m_car = Instantiate(m_car) as GameObject; //Restart
		m_car.name = "Player Car";

		m_car.transform.position = m_carResetPos; //Переставляем
		m_car.transform.eulerAngles = new Vector3(0,0,0);
		m_car.SetActive(true);

		m_carController = m_car.GetComponent<CarController2D>(); //Set new
		m_carController.m_isDead = false; //Установка флагов для смерти
		
		/** RGB **/
		SpriteRenderer[] srsncar = m_car.GetComponentsInChildren<SpriteRenderer>();
		for(int i = 0; i < srsncar.Length; i++){
			srsncar[i].color = new Color(m_tintColors[m_curTint].r, m_tintColors[m_curTint].g, m_tintColors[m_curTint].b); //RGB
		}
		/** RGB **/
	}


	//*** Game Menu STUFF
	private void onPause(){
		m_guiPause.SetActive(true);
		Time.timeScale = 0;
	}

	private void onResume(){
		m_guiPause.SetActive(false);
		Time.timeScale = 1;
	}

	private void onRestart(){
		Time.timeScale = 1;
		Application.LoadLevel("GenerateLevel");
	}

	private void onMainMenu(){
		Time.timeScale = 1;
		cBikeGlobal.m_curMenu = 0; //Standart
		Application.LoadLevel("Menu");
	}

	private void onLevelDone(){
		Time.timeScale = 1;
		cBikeGlobal.m_curMenu = 2; //Game Menu
		
		int curProgress = cBikeGlobal.loadProgress(); //Load cur Progress
		if(curProgress < cBikeGlobal.m_currentLevel)
			cBikeGlobal.saveProgress(cBikeGlobal.m_currentLevel); //Save if its new
		
		if(cBikeGlobal.ANALITICS_ON){
			detailedLevelStat();
		}
			
		
		//Goto Menu
		Application.LoadLevel("Menu");
	}
	
	private void onLevelFail(){
		Time.timeScale = 1;
		
		if(cBikeGlobal.ANALITICS_ON){
			string eventName = "levelFail_40lvl";
			
			Dictionary<string, object> eventCtx = new Dictionary<string, object>();
			eventCtx.Add("levelNumber", cBikeGlobal.m_currentLevel); //Отправили эту информацию
			UnityAnalytics.CustomEvent(eventName, eventCtx);
		}
		
		Application.LoadLevel("GenerateLevel");
	}
	//*** Game Menu STUFF



	/** Save|Load level STUFF **/
	void saveLevel(string filename){
		string dirPath = "LevelsXml/";
		StreamWriter xmlWriter = new StreamWriter(dirPath+filename);

		xmlWriter.WriteLine("<?xml version='1.0' encoding='windows-1251'?>");
		xmlWriter.WriteLine("<data>\n");


		/** Save FinishButton **/
		xmlWriter.WriteLine("<finishPos x='"+m_finish.transform.position.x.ToString(CultureInfo.InvariantCulture)+
		                    "' y='"+m_finish.transform.position.y.ToString(CultureInfo.InvariantCulture)+
		                    "' z='"+m_finish.transform.position.z.ToString(CultureInfo.InvariantCulture)+
		                    "' />");
		/** Save FinishButton **/



		/** Save Landscape **/
		xmlWriter.WriteLine("<landscape>");
		foreach(Vector2 gPoint in m_groundPoints){
			string tstring = "<p x = '"+gPoint.x.ToString(CultureInfo.InvariantCulture)+"' y='"+gPoint.y.ToString(CultureInfo.InvariantCulture)+"' />";
			xmlWriter.WriteLine(tstring);
		}
		xmlWriter.WriteLine("</landscape>\n");
		/** Save Landscape **/



		/** Save Obstacles **/
		xmlWriter.WriteLine("<obstacles>");
		for(int i = 0; i < m_obstaclesContainer.transform.childCount; i++){
			Transform obj = m_obstaclesContainer.transform.GetChild(i);

			string tstring = "<obst";
			tstring += " x='"+obj.position.x.ToString(CultureInfo.InvariantCulture)+"' y='"+obj.position.y.ToString(CultureInfo.InvariantCulture)+"' z='"+obj.position.z.ToString(CultureInfo.InvariantCulture)+"'";
			tstring += " ang= '"+obj.eulerAngles.z.ToString(CultureInfo.InvariantCulture)+"'";
			tstring += " prefab='"+obj.name.Replace("(Clone)", string.Empty)+"'";
			tstring += "/>";

			xmlWriter.WriteLine(tstring);
		}
		xmlWriter.WriteLine("</obstacles>");
		/** Save Obstacles **/



		/** Save Decor **/
		xmlWriter.WriteLine("<decor>");
		for(int i = 0; i < m_decorContainer.transform.childCount; i++){
			Transform obj = m_decorContainer.transform.GetChild(i);
			SpriteRenderer sp = obj.GetComponent<SpriteRenderer>();
			
			int spOrder = 0;
			if(sp)
				spOrder = sp.sortingOrder;

			string tstring = "<dec";
			tstring += " x='"+obj.position.x.ToString(CultureInfo.InvariantCulture)+"' y='"+obj.position.y.ToString(CultureInfo.InvariantCulture)+"' z='"+obj.position.z.ToString(CultureInfo.InvariantCulture)+"'";
			tstring += " ang= '"+obj.eulerAngles.z.ToString(CultureInfo.InvariantCulture)+"' scale= '"+obj.localScale.x.ToString(CultureInfo.InvariantCulture)+"'";
			tstring += " prefab='"+obj.name.Replace("(Clone)", string.Empty)+"'";
			tstring += " sortingOrder='"+spOrder+"'";
			tstring += "/>";
			
			xmlWriter.WriteLine(tstring);
		}
		xmlWriter.WriteLine("</decor>\n");
		/** Save Decor **/



		xmlWriter.WriteLine("</data>");
		xmlWriter.Close();
	}

	/** Загружаем ландшафт, объекты **/
	List<Vector2> loadLevel(string filename, bool fromResources){
		string xmlData = string.Empty;

		if(fromResources){ //Read From Resources
			TextAsset text = Resources.Load("LevelsXml/"+filename) as TextAsset;
			xmlData = text.text;
		}else{
			StreamReader xmlReader = null;
			try{
				xmlReader = new StreamReader ("LevelsXml/"+filename + ".xml");
			}catch(FileNotFoundException){
				return null;
			}catch(System.IO.IsolatedStorage.IsolatedStorageException){
				return null; //IsoStorage не отдает объект исключения и падает
			}
			
			while (!xmlReader.EndOfStream) { //Если поток xml не достиг конца
				xmlData += xmlReader.ReadLine () + "\n";
			}
			xmlReader.Close (); //закрываем входной поток
		}


		/** Parse Levels - Landscape + Decorations + Obstacles **/
		XmlDocument doc = new XmlDocument ();
		doc.XmlResolver = null;
		doc.LoadXml (xmlData); //Загружаем созданный xml


		/** Spawn Trajectory **/
		List<Vector2> trajectory = new List<Vector2>();
		XmlNodeList traj_m = doc.GetElementsByTagName("landscape")[0].ChildNodes; //Ряд точек
		foreach(XmlNode p in traj_m){
			Vector2 dot = new Vector2(float.Parse(p.Attributes[0].InnerText, CultureInfo.InvariantCulture), float.Parse(p.Attributes[1].InnerText, CultureInfo.InvariantCulture));
			trajectory.Add(dot);
		}
		buildTerrainByPoints(trajectory); //Построим по этим точкам
		/** Spawn Trajectory **/



		/** Spawn Decorations **/
		m_decorContainer = new GameObject();
		m_decorContainer.name = "Decorations";

		XmlNodeList decor_m = doc.GetElementsByTagName("decor")[0].ChildNodes; //Ряд точек
		foreach(XmlNode p in decor_m){
			/** Parse **/
			Vector3 pos = new Vector3();
			pos.x = float.Parse(p.Attributes[0].InnerText, CultureInfo.InvariantCulture);
			pos.y = float.Parse(p.Attributes[1].InnerText, CultureInfo.InvariantCulture);
			pos.z = float.Parse(p.Attributes[2].InnerText, CultureInfo.InvariantCulture);
			float ang = float.Parse(p.Attributes[3].InnerText, CultureInfo.InvariantCulture);
			Vector3 angVector = new Vector3(0,0,ang);
			float scale = float.Parse(p.Attributes[4].InnerText, CultureInfo.InvariantCulture);
			Vector3 scaleVector = new Vector3(scale,scale,scale);
			int sortingOrder = int.Parse(p.Attributes[6].InnerText);
			/** Parse **/


			GameObject loadObj = Instantiate(Resources.Load("Worlds/#Decorations/"+p.Attributes[5].InnerText)) as GameObject;

			loadObj.transform.position = pos;
			loadObj.transform.eulerAngles = angVector;
			loadObj.transform.localScale = scaleVector;
			loadObj.transform.parent = m_decorContainer.transform;

			SpriteRenderer spr = loadObj.GetComponent<SpriteRenderer>();
			if(spr){
				spr.sortingOrder = sortingOrder;
			}
		}
		/** Spawn Decorations **/



		/** Spawn Obstacles **/
		m_obstaclesContainer = new GameObject();
		m_obstaclesContainer.name = "Obstacles";

		XmlNodeList obstacles_m = doc.GetElementsByTagName("obstacles")[0].ChildNodes; //Ряд точек
		foreach(XmlNode p in obstacles_m){
			/** Parse **/
			Vector3 pos = new Vector3();
			pos.x = float.Parse(p.Attributes[0].InnerText, CultureInfo.InvariantCulture);
			pos.y = float.Parse(p.Attributes[1].InnerText, CultureInfo.InvariantCulture);
			pos.z = float.Parse(p.Attributes[2].InnerText, CultureInfo.InvariantCulture);
			float ang = float.Parse(p.Attributes[3].InnerText, CultureInfo.InvariantCulture);

			Vector3 angVector = new Vector3(0,0,ang);
			/** Parse **/
			
			
			GameObject loadObj = Instantiate(Resources.Load("Worlds/"+p.Attributes[4].InnerText)) as GameObject;
			
			loadObj.transform.position = pos;
			loadObj.transform.eulerAngles = angVector;
			loadObj.transform.parent = m_obstaclesContainer.transform;
			
		}
		/** Spawn Obstacles **/



		/** Finish ! **/
		XmlNode finishPos = doc.GetElementsByTagName("finishPos")[0];
		Vector3 finishPositionVector = new Vector3();
		finishPositionVector.x = float.Parse(finishPos.Attributes[0].InnerText, CultureInfo.InvariantCulture);
		finishPositionVector.y = float.Parse(finishPos.Attributes[1].InnerText, CultureInfo.InvariantCulture);
		finishPositionVector.z = float.Parse(finishPos.Attributes[2].InnerText, CultureInfo.InvariantCulture);

		m_finish.transform.position = finishPositionVector;



		return trajectory;
	}
	/** Save|Load level STUFF **/




	/** Creates Level by XML **/
	cDifficulty createDifficultyObject(int curDiff){
		cDifficulty diff = new cDifficulty();

		/** Max Diff Level **/
		float maxDiffLevel = 40;
		if(curDiff < 1)
			curDiff = 1;
		else if(curDiff > maxDiffLevel)
			curDiff = (int)maxDiffLevel;
		/** Max Diff Level **/


		/** Level by difficulty **/
		diff.levelLength = lineInterpolate(1, 250, maxDiffLevel, 1250, curDiff); //x1,y1 - 2,4
			
		diff.minDist = lineInterpolate(1, 10, maxDiffLevel, 30, curDiff);		//x1,y1 - 2.3
		diff.maxDist = lineInterpolate(1, 20, maxDiffLevel, 40, curDiff); 		//x1,y1 - 2.3

		diff.ang = lineInterpolate(1, 7, maxDiffLevel, 30, curDiff); 			//x1,y1 - 20

		diff.obstMinDist = lineInterpolate(1, 20, maxDiffLevel, 10, curDiff); 	//x1,y1 - 40		
		diff.obstMaxDist = lineInterpolate(1, 40, maxDiffLevel, 20, curDiff); 	//x1,y1 - 40	overrideg

		diff.minObstSegments = 1;												//x1,y1 - 40	2-3 x(0.5-1.3) 
		diff.maxObstSegments = 2 + curDiff ;												//x1,y1 - 40	2-3 x(0.5-1.3) 
		if(diff.maxObstSegments > 30)
			diff.maxObstSegments = 30;
		/** Level by difficulty **/

		string output = "Level "+curDiff+" length: "+diff.levelLength;
		output += " (min: "+diff.minDist+", max: "+diff.maxDist+", ang: "+diff.ang;
		output += " obst-dist(min, max): ("+diff.obstMinDist+", "+diff.obstMaxDist+")";
		output += " obst(min, max): ("+diff.minObstSegments+", "+diff.maxObstSegments+")";

		Debug.Log(output);
		return diff;
	}

	/** Интерполяция **/
	private float lineInterpolate(float x1, float y1, float x2, float y2, float x){
		if(x > x2) //check 0 edge
			return y2;
		
		float deltaX = x2 - x1;
		float deltaY = y2 - y1;
		
		float A = deltaY / deltaX;
		float B = y1 - A * x1;
		
		return A*x+B;
	}
	/** Интерполяция **/


	/** Проверяет является ли уровень клипом **/
	private cEyeCandy isEyeCandyLevel(int curDiff){
		for(int i = 0; i < m_eyeCandies.Length; i++){
			if(curDiff == m_eyeCandies[i].m_level)
				return m_eyeCandies[i];
		}

		return null;
	}
	/** Проверяет является ли уровень клипом **/





	/** ANALYTICS **/
	void detailedLevelStat(){
		string eventName = "level";
		eventName += string.Empty+cBikeGlobal.m_currentLevel;

		Dictionary<string, object> eventCtx = new Dictionary<string, object>();
		eventCtx.Add("levelNumber", cBikeGlobal.m_currentLevel); //Отправили эту информацию
		UnityAnalytics.CustomEvent(eventName, eventCtx);
	}
	/** ANALYTICS **/
}
