using UnityEngine;

public class cBonusSpawn : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(this.transform.position, "SpawnPoint.png", true);
	}

	// Update is called once per frame
	void Update()
	{
	}
}
