/*
 * Plays looping tree, food and spider sounds on contact, panned hard to this object's side. Each
 * frame it stops any sound that is playing while time is frozen and restarts it when time resumes,
 * using playingStatus to remember which sources it stopped.
 */
using UnityEngine;

public class SoundControler : MonoBehaviour {

	public AudioClip treeClip;
	public AudioClip skeeterClip;
	public AudioClip spiderClip;
	public AudioSource treeSound;
	public AudioSource skeeterSound;
	public AudioSource spiderSound;
	/// <summary>
	/// Indexed 0 for tree, 1 for food and 2 for spider, matching the calls in Update.
	/// </summary>
	private bool[] playingStatus = new bool[3];


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		PlaySound (treeSound, 0);
		PlaySound (skeeterSound, 1);
		PlaySound (spiderSound, 2);
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.tag.CompareTo("Tree") == 0) {
			// A tree contact silences the food and spider sounds before its own sound plays.
			skeeterSound.Stop ();
			spiderSound.Stop ();
			PlayTriggerSound (treeSound, treeClip);
		}else if(other.tag.CompareTo("Food") == 0) {
			PlayTriggerSound (skeeterSound, skeeterClip);
		}else if(other.tag.CompareTo("Spider") == 0) {
			PlayTriggerSound (spiderSound, spiderClip);
		}
	}
	void PlaySound(AudioSource source, int type)
	{
		if (Time.deltaTime == 0 && source.isPlaying) {
			playingStatus[type] = true;
			source.Stop ();
		} 
		if(Time.deltaTime != 0 && playingStatus[type]) {
			playingStatus[type] = false;
			source.Play();
		}
	}
	void PlayTriggerSound(AudioSource source, AudioClip clip) {
		// Below y = 0 the sound is stopped rather than started.
		if(transform.position.y<0) {
			source.Stop ();
		}else{
			source.panStereo = transform.position.x>0 ? 1.0f : -1.0f;
			source.clip = clip;
			source.loop = true;
			source.Play();
		}
	}
}
