/*
 * Holds a two-dimensional minimum and maximum, both starting at the origin.
 */
using UnityEngine;

class Boundary {
	public Vector2 min=Vector2.zero;
	public Vector2 max=Vector2.zero;
}
