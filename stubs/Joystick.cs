// Replacement of the mobile standard assets' Joystick (outside code, not in this project): position
// holds each axis from -1 to 1, from a touch held inside its screen area, and goes back to zero
// when the touch is let go.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Rect area;
	public Vector2 position;

	void Update()
	{
		position = Vector2.zero;
		foreach (Touch t in Input.touches)
			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && area.Contains(t.position))
				position = new Vector2((t.position.x - area.x) * 2f / area.width - 1f, (t.position.y - area.y) * 2f / area.height - 1f);
	}
}
