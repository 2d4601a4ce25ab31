/*
 * Builds a random polyline across a 1000 by 1000 area by stepping one unit right at a time from
 * (0, 500) and recording a vertex each time a step countdown runs out. At each recorded vertex the
 * heading switches between level and a sloped direction taken from a fixed table, and the
 * requested type sets how likely a rising slope is. The result is left in the public vertex list,
 * which generate replaces on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class cPathGenerator01 {
	public List<Vector2> vertex;

	public cPathGenerator01 () {
	}

	/// <summary>
	/// Any type other than "up" or "down" keeps the straight priority.
	/// </summary>
	public void generate(string type) {
		DirPriority pr = DirPriority.straight;
		if (type == "up") pr = DirPriority.up;
		else if (type == "down") pr = DirPriority.down;

		vertex = new List<Vector2> ();
		float width = 1000f;
		float height = 1000f;

		Vector2 startPoint = new Vector2 (0, 500);
		// Starting at y 500 leaves the walk 500 units of room in either vertical direction before
		// it leaves the bounds.
		startPoint = generatePath (startPoint.x, startPoint.y, 0, width, 0, height, 10, 35, pr);
	}

	// ---------------------------------------------------------------------
	// private members
	private enum DirPriority {straight = 0, up, down};

	private Vector2 generatePath(float startX, float startY, float minX, float maxX, float minY, float maxY, int minSteps, int maxSteps, DirPriority pr) {
		// Entries 1 to 5 of the template climb and entries 6 to 10 descend. Every entry moves x by
		// exactly 1, so the walk ends after at most 1000 steps.
		int templateLength = 11;
		int upperPriority = 6;
		Vector2[] template = new Vector2[templateLength];
		template[0] = new Vector2 (1, 0);
		template[1] = new Vector2 (1, 2f/3);
		template[2] = new Vector2 (1, 1f/2);
		template[3] = new Vector2 (1, 2f/5);
		template[4] = new Vector2 (1, 1f/3);
		template[5] = new Vector2 (1, 2f/7);
		template[6] = new Vector2 (1, -2f/3);
		template[7] = new Vector2 (1, -1f/2);
		template[8] = new Vector2 (1, -2f/5);
		template[9] = new Vector2 (1, -1f/3);
		template[10] = new Vector2 (1, -2f/7);

		int directionIndex = 0;

		float x = startX;
		float y = startY;
		vertex.Add(new Vector2(x, y));
		
		// The first segment runs 15 level steps before the first turn.
		int i = 15;
		int straightChance = 50;
		// straightChance is the percent chance that a turn out of level picks a rising entry: 50
		// for straight, 75 for up and 25 for down.
		if (pr == DirPriority.up) straightChance = 75;
		else if (pr == DirPriority.down) straightChance = 25;

		while (true) {
			x += template[directionIndex].x;
			y += template[directionIndex].y;

			if ((y < minX) || (x >= maxX) || (y < minY) || (y >= maxY)) break;

			i--;
			if (i == 0) {
				vertex.Add(new Vector2(x, y));
				// Integer Random.Range excludes its upper bound. A roll under straightChance gives
				// Random.Range(1, 6), which is 1 to 5 (rising). Any other roll gives 6 to 10
				// (falling). A sloped segment is always followed by a level one.
				if (directionIndex == 0) {
					if (Random.Range(0, 100) < straightChance) {
						directionIndex = Random.Range(1, upperPriority);
					}
					else {
						directionIndex = Random.Range(upperPriority, templateLength);
					}
				}
				else {
					directionIndex = 0;
				}
				// With the 10 and 35 passed from generate, segment lengths are 10 to 34 steps.
				i = Random.Range (minSteps, maxSteps);
			}
		}

		// The returned point is the first step outside the bounds, and it is never added to
		// vertex.
		return new Vector2 (x, y);
	}

	/// <summary>
	/// Starts level for 15 steps. At each turn it switches to a step of (a, 1) with a random x part
	/// a between 0.1 and 1, and the y sign flips on about half the rolls.
	/// </summary>
	private Vector2 generatePath2(float startX, float startY, float minX, float maxX, float minY, float maxY, int minSteps, int maxSteps, DirPriority pr) {
		Vector2 v = new Vector2 (1, 0);
		float x = startX;
		float y = startY;
		vertex.Add(new Vector2(x, y));

		int i = 15;
		while (true) {
			x += v.x;
			y += v.y;
			
			if ((y < minX) || (x >= maxX) || (y < minY) || (y >= maxY)) break;

			i--;
			if (i == 0) {
				i = Random.Range (minSteps, maxSteps) ;
				vertex.Add(new Vector2(x, y));
				v = new Vector2(Random.Range (0.1f, 1f), 1);
				if (Random.Range (0, 100) > 50) {
					v.y = -v.y;
				}
			}
		}
		
		return new Vector2 (x, y);
	}
}
