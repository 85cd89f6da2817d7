// Replacement of EasyTouch's EasyButton (outside code, not in this project): a button over a
// screen area, pressed by a touch held inside it. On_ButtonPress is raised every frame while it is
// held, On_ButtonUp when it is let go.
using UnityEngine;

public class EasyButton : MonoBehaviour
{
	public delegate void ButtonHandler(string buttonName);

	public static event ButtonHandler On_ButtonPress;
	public static event ButtonHandler On_ButtonUp;

	public string buttonName;
	public Rect area;
	bool _held;

	void Update()
	{
		bool held = false;
		foreach (Touch t in Input.touches)
			if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled && area.Contains(t.position)) held = true;
		if (held && On_ButtonPress != null) On_ButtonPress(buttonName);
		if (!held && _held && On_ButtonUp != null) On_ButtonUp(buttonName);
		_held = held;
	}
}
