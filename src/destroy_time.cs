using UnityEngine;

/// <summary>
/// Destroys its own object life seconds after it starts: the disco ball, the statue and the
/// message bubbles go away by themselves.
/// </summary>
public class destroy_time : MonoBehaviour {

	public float life;

	void Start () {
		Destroy (gameObject, life);
	}
}
