/*
 * Rebuilds a Ferr2D path terrain from a generated polyline, respawns the player vehicle on it and
 * scatters obstacle prefabs along its edges. Start loads the obstacle groups and builds a straight
 * level. Update handles keys for switching the camera mode, regenerating the level by type,
 * resetting the car and swapping the vehicle prefab. Car respawn is deferred: generateLevel and
 * the key handlers only set m_isNeedResetCar and m_carResetPos, and the next Update destroys the
 * old car and instantiates a new one. Obstacles are filtered per edge by difficulty and edge
 * length before they are placed.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class cTestTerrainGenerate : MonoBehaviour {
	public Ferr2DT_PathTerrain 		m_terrain;
	public GameObject				m_explosionPrefab;

	GameObject 						m_car;
	CarController2D 				m_carController;
	GameObject 						m_obstContainer;
	enum cameraMode {game = 0, levelView};
	cameraMode 						m_camMode;
	
	bool							m_isNeedResetCar;
	Vector3							m_carResetPos;

	/// <summary>
	/// Obstacle groups keyed by name as loaded in Start. generateLevel reads the "single",
	/// "slope-left" and "middle" groups.
	/// </summary>
	Dictionary <string, cObstaclesGroup>	m_obstaclesGroup;
	/// <summary>
	/// Obstacles whose difficulty is above this value are skipped. The value stays 0 here.
	/// </summary>
	int 							m_levelDifficulty;
	string 							m_playerCarName = "PlayerCarGenLevel";

	void Start () {
		Camera.main.transform.position = new Vector3 (20, 510, -50);
		m_camMode = cameraMode.game;

		cObstaclesLoader loader = new cObstaclesLoader ();
		m_obstaclesGroup = loader.load ();

		m_car = null;
		m_obstContainer = null;
		m_levelDifficulty = 0;

		generateLevel ("straight");
	}
	
	void Update () {
		if (m_isNeedResetCar) {
			if (m_car) {
				DestroyImmediate (m_car.transform.parent.gameObject);
			}
			m_car = Resources.Load<GameObject> (m_playerCarName);
			// Resources.Load returns the prefab asset, and the new instance replaces it in m_car.
			m_car = Instantiate (m_car) as GameObject;
			m_car.transform.position = m_carResetPos;
			m_car.transform.eulerAngles = new Vector3 (0,0,0);
			m_carController = m_car.GetComponent<CarController2D> ();
			// Clearing m_isDead on the new controller lets the death branch below fire again for
			// this car.
			m_carController.m_isDead = false;
			m_isNeedResetCar = false;
		}

		// The game camera follows the car at z -20. The level view sits fixed at (500, 500, -675)
		// so the whole 1000-unit area is in view.
		if (m_camMode == cameraMode.game) {
			Vector3 pos = m_car.transform.position;
			pos.z = -20;
			Camera.main.transform.position = pos;
		}
		else {
			Vector3 pos = new Vector3(500, 500, -675);
			Camera.main.transform.position = pos;
		}
		
		// Only one key is handled per frame because the branches are chained with else if.
		if (Input.GetKeyDown (KeyCode.C)) {
			if (m_camMode == cameraMode.game) {
				m_camMode = cameraMode.levelView;
			}
			else if (m_camMode == cameraMode.levelView) {
				m_camMode = cameraMode.game;
			}
		}
		else if (Input.GetKeyDown (KeyCode.Alpha1)) { 
			generateLevel ("straight");
		}
		else if (Input.GetKeyDown (KeyCode.Alpha2)) { 
			generateLevel ("up");
		}
		else if (Input.GetKeyDown (KeyCode.Alpha3)) { 
			generateLevel ("down");
		}
		else if (Input.GetKeyDown (KeyCode.R)) {
			m_isNeedResetCar = true;
			m_carResetPos = m_car.transform.position;
			// Reset with R respawns 5 units right of and 5 units above the current car position.
			// Switching vehicle with V moves it only up.
			m_carResetPos.x += 5;
			m_carResetPos.y += 5;
		}
		else if (Input.GetKeyDown (KeyCode.V)) {
			if (m_playerCarName == "PlayerCarGenLevel") {
				m_playerCarName = "PlayerBike";
			}
			else {
				m_playerCarName = "PlayerCarGenLevel";
			}
			m_isNeedResetCar = true;
			m_carResetPos = m_car.transform.position;
			m_carResetPos.y += 5;
		}
		
		// Runs once per death. Dropping m_carController stops later frames from spawning more
		// explosions until the next reset sets it again.
		if (m_carController && m_carController.m_isDead) {
			Transform dead = m_car.transform.Find ("Dead");
			if (dead) {
				dead.gameObject.SetActive(true);
			}

			GameObject explosion = Instantiate (m_explosionPrefab) as GameObject;
			explosion.transform.position = m_car.transform.position;
			// prevent explosion additions
			m_carController = null;
		}
	}
	
	void scroll(float dx, float dy) {
		Vector3 pos = Camera.main.transform.position;
		pos.x += dx;
		pos.y += dy;
		
		Camera.main.transform.position = pos;
	}

	/// <summary>
	/// Reads the "points" text asset as XML. The first points element holds child nodes with x and
	/// y attributes, which are parsed in the invariant culture so a dot is the decimal separator.
	/// </summary>
	Vector2[] loadFromFile() {
		TextAsset textAsset = Resources.Load ("points") as TextAsset;
		XmlDocument xml = new XmlDocument();
		xml.LoadXml(textAsset.text);
		
		XmlNodeList dataNodes = xml.GetElementsByTagName("points");
		XmlNodeList nodes = dataNodes[0].ChildNodes;
		
		Vector2[] vertex = new Vector2[nodes.Count];
		for(int i = 0; i < nodes.Count; i++) {
			XmlNode node = nodes[i];
			XmlNode xNode = node.Attributes.GetNamedItem("x");
			XmlNode yNode = node.Attributes.GetNamedItem("y");
			vertex[i] = new Vector2 (System.Single.Parse (xNode.InnerText, System.Globalization.CultureInfo.InvariantCulture), System.Single.Parse (yNode.InnerText, System.Globalization.CultureInfo.InvariantCulture));
		}
		return vertex;
	}
	
	Vector2[] generate(string type) {
		cPathGenerator01 pathGen = new cPathGenerator01 ();
		pathGen.generate (type);
		
		Vector2[] vertex = new Vector2[pathGen.vertex.Count];
		for (int i=0; i<pathGen.vertex.Count; i++) {
			vertex[i] = new Vector2(pathGen.vertex[i].x, pathGen.vertex[i].y);
		}
		return vertex;
	}

	/// <summary>
	/// Only y is scanned, and vertex must have at least one element.
	/// </summary>
	void findMinMax(Vector2[] vertex, out float minY, out float maxY) {
		minY = vertex [0].y;
		maxY = vertex [0].y;
		for (int i=0; i<vertex.Length; i++) {
			if (vertex[i].y < minY) minY = vertex[i].y;
			if (vertex[i].y > maxY) maxY = vertex[i].y;
		}
	}

	void generateLevel(string type) {
		m_terrain.smoothPath = false;
		m_terrain.ClearPoints ();
		// The four placeholder points make raw vertices 0 to 3 exist so they can be overwritten
		// below. raw[1] and raw[2] become the path's first and last points, and raw[0] and raw[3]
		// become corners 10 units below the lowest vertex under them.
		m_terrain.AddAutoPoint (new Vector2(0, 0));
		m_terrain.AddAutoPoint (new Vector2(0, 0));
		m_terrain.AddAutoPoint (new Vector2(0, 0));
		m_terrain.AddAutoPoint (new Vector2(0, 0));

        Vector2[] vertex = generate (type);

		float minY, maxY;
		findMinMax (vertex, out minY, out maxY);
		List<Vector2> raw = m_terrain.Path.GetVertsRaw ();
		raw[1] = vertex[0];
		raw[2] = vertex[vertex.Length-1];
		Vector2 corner = new Vector2 (raw [1].x, minY - 10);
		raw[0] = corner;
		corner = new Vector2 (raw [2].x, minY - 10);
		raw [3] = corner;
		m_terrain.Path.pathVerts = raw;

		// Only the interior points 1 to Length-2 are added here, because the first and last points
		// already sit in raw[1] and raw[2].
		for (int i=1; i<vertex.Length-1; i++) {
			m_terrain.AddAutoPoint (vertex[i]);
		}
		
		m_terrain.RecreatePath (true);
		m_terrain.RecreateCollider ();

		m_isNeedResetCar = true;
		// raw is read again after RecreatePath, and the respawn point is raw[1] moved 5 units
		// right and 5 units up.
		raw = m_terrain.Path.GetVertsRaw ();
		Vector3 pos = raw [1];
		pos.x += 5;
		pos.y += 5;
		pos.z = 0;
		m_carResetPos = pos;

		// Each regeneration replaces the previous container along with every obstacle under it.
		if (m_obstContainer) {
			DestroyImmediate (m_obstContainer);
		}
		m_obstContainer = new GameObject ();
		m_obstContainer.name = "Objects Container";

		// The loop skips the first two and the last two raw vertices.
		for (int i=2; i<raw.Count-2; i++) {
			Vector2 v1 = raw [i];
			Vector2 v2 = raw [i+1];
			Vector2 vnorm = (v2-v1).normalized;
			// The cosine of the edge angle is dx divided by length, and acos turns it into degrees
			// from 0 to 180. The sign then follows the edge's vertical direction. Example: an edge
			// from (0, 0) to (10, 10) gives cos 0.707, so 45 degrees, and it stays positive
			// because the edge rises.
			float ang = (v2.x-v1.x)/(v2-v1).magnitude;
			ang = Mathf.Acos (ang) / Mathf.PI * 180;
			if (v2.y < v1.y) ang = -ang;

			Dictionary <string, cObstaclesGroup>	obstaclesGroup;
			if (createListsOfPossibleObstaclesForGivenEdge (v1, v2, out obstaclesGroup) == 0) {
				continue;
			}

			// If either the slope-left or the middle list is empty for this edge, a single object
			// from "single" is placed instead of a chain.
			bool needAddOne = false;
			if (obstaclesGroup ["slope-left"].m_obstacles.Count == 0 ||
			   obstaclesGroup ["middle"].m_obstacles.Count == 0) {
				needAddOne = true;
			}

			int nPhysicsObjects = 0;
			if (needAddOne) {
				nPhysicsObjects = 1;
			}
			else {
				// Integer Random.Range excludes its upper bound, so 2 or 3 objects are placed: one
				// slope-left object followed by middle objects.
				nPhysicsObjects = Random.Range (2, 3+1);
			}

			GameObject prevObj = null;
			for (int j=0; j<nPhysicsObjects; j++) {
				GameObject physicPrefab = null;
				int index = 0;
				cObstacles ob = null;
				if (needAddOne) {
					index = Random.Range (0, obstaclesGroup ["single"].m_obstacles.Count);
					ob = obstaclesGroup["single"].m_obstacles[index];
					physicPrefab = ob.prefab;
				}
				else if (j == 0) {
					index = Random.Range (0, obstaclesGroup ["slope-left"].m_obstacles.Count);
					ob = obstaclesGroup ["slope-left"].m_obstacles [index];
					physicPrefab = ob.prefab;
				}
				else {
					index = Random.Range (0, obstaclesGroup ["middle"].m_obstacles.Count);
					ob = obstaclesGroup ["middle"].m_obstacles [index];
					physicPrefab = ob.prefab;
				}

				GameObject obj = Instantiate (physicPrefab) as GameObject;
				Vector3 v = new Vector3 (0, 0, 0);
				if (prevObj == null) {
					// The first object sits 10 percent of the way along the edge from v1. Each
					// later one is pushed along the edge direction by the distance from the
					// previous object's position to the right side of its 2D collider bounds.
					v.x = v1.x + vnorm.x * (v2 - v1).magnitude * 0.1f;
					v.y = v1.y + vnorm.y * (v2 - v1).magnitude * 0.1f;
				} else {
					Vector3 delta = new Vector3 (vnorm.x, vnorm.y, 0);
					v = prevObj.transform.position + delta * (prevObj.collider2D.bounds.max.x - prevObj.transform.position.x);
				}

				obj.transform.position = v;
				obj.transform.eulerAngles = new Vector3(0, 0, ang);
				obj.transform.parent = m_obstContainer.transform;
				obj.transform.localScale = ob.scale;
				prevObj = obj;
			}

		}
    }
	
	/// <summary>
	/// Builds a filtered copy of every group for one edge, dropping obstacles above
	/// m_levelDifficulty. On edges shorter than 20 units it keeps only the "single" group's
	/// entries. Every group name stays present, possibly with an empty list, and the return value
	/// is the total kept. Example: on a 15-unit edge only "single" entries remain.
	/// </summary>
	int createListsOfPossibleObstaclesForGivenEdge (Vector2 v1, Vector2 v2, out Dictionary <string, cObstaclesGroup> obstaclesGroups) {
		float vlen = (v2-v1).magnitude;

		obstaclesGroups = new Dictionary <string, cObstaclesGroup>();

		int nAllObstacles = 0;
		foreach (string groupName in m_obstaclesGroup.Keys) {
			cObstaclesGroup sourceObstGr = new cObstaclesGroup();
			sourceObstGr.m_name = groupName;
			sourceObstGr.m_obstacles = new List <cObstacles>();

			for (int i=0; i<m_obstaclesGroup [sourceObstGr.m_name].m_obstacles.Count; i++) {
				cObstacles ob = m_obstaclesGroup [sourceObstGr.m_name].m_obstacles [i];
				if (ob.difficulty > m_levelDifficulty) {
					continue;
				}		
				if (vlen < 20 && sourceObstGr.m_name != "single") {
					continue;
				}
				sourceObstGr.m_obstacles.Add (ob);
			}
			nAllObstacles += sourceObstGr.m_obstacles.Count;
			obstaclesGroups.Add (sourceObstGr.m_name, sourceObstGr);
		}

		return nAllObstacles;
	}
}
