using UnityEngine;

/// <summary>
/// The round's sounds, each played once through the object's AudioSource, and hrd, which scales
/// both hit tolerances: ±0.2 × hrd around the pipe and ±0.05 × hrd around the size target.
/// </summary>
public class sounds_script : MonoBehaviour {

	public AudioClip msg;
	public AudioClip success;
	public AudioClip fail;
	public AudioClip over;
	public float hrd;
	private AudioSource source;

	void Start () {
		source = GetComponent<AudioSource> ();
	}
	// A client message.
	public void Msg () {
		source.PlayOneShot (msg);
	}
	// A hit.
	public void Sucsess () {
		source.PlayOneShot (success);
	}
	// A miss.
	public void Fail () {
		source.PlayOneShot (fail);
	}
	// The end of the round.
	public void Over () {
		source.PlayOneShot (over);
	}
}
