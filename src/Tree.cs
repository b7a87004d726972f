/*
 * Moves the object down at GameManger's speed_bat and destroys it after liveDistance units of
 * travel. Any trigger contact stops its alarm source.
 */
using UnityEngine;

public class Tree : MonoBehaviour {
	public AudioSource m_Alarm;
	private GameManger gm;
	
	public float speed=2.0f;

	public float liveDistance=14.0f;

	void Start () {
		GameObject gmObj = GameObject.FindGameObjectWithTag ("GameManger");
		if(gmObj != null) {
			gm = gmObj.GetComponent<GameManger>();
		}
	}
	
	void Update () {
		if(gm != null) {
			speed = gm.speed_bat;
		}
		transform.position -= transform.up * speed * Time.deltaTime;
		liveDistance -= speed*Time.deltaTime;
		// At a speed_bat of 4, the 14-unit budget expires after 3.5 seconds.
		if(liveDistance<0) {
			Destroy (this.gameObject, Time.deltaTime);
		}
	}
	void OnTriggerEnter(Collider other)
	{
		m_Alarm.Stop ();
	}
}
