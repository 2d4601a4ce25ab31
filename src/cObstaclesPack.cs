/*
 * Wraps an obstacle array so it can be edited in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class cObstaclesPack {
	public cObstacles[] m_obstacles;
	
	public cObstaclesPack() {
		
	}
}
