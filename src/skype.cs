using UnityEngine;

/// <summary>
/// The call screen of the random events. It rests out of view below the screen. When toilet sets
/// init to false it moves up to top and sets up, stays there for a few seconds, then moves back
/// down to where it rested and sets init again.
/// </summary>
public class skype : MonoBehaviour {

	public bool init;
	public bool up;
	public float top;
	private float bottom;
	private float speed = 10f;
	private float stay = 3f;
	private float shown;

	void Start () {
		bottom = transform.position.y;
		init = true;
	}

	void Update () {
		if (!init) {
			float y = transform.position.y;
			if (!up) {
				y = y + speed;
				if (y >= top) {
					y = top;
					up = true;
					shown = 0f;
				}
			} else if (shown < stay) {
				shown = shown + Time.deltaTime;
			} else {
				y = y - speed;
				if (y <= bottom) {
					y = bottom;
					init = true;
				}
			}
			transform.position = new Vector3 (transform.position.x, y, transform.position.z);
		}
	}
}
