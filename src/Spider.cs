/*
 * Moves the object down at GameManger's speed_bat and destroys it once that movement uses up
 * liveDistance, or on touching an object tagged Sphere.
 */
using UnityEngine;

public class Spider : MonoBehaviour {
	
	private GameManger gm;
	
	public float speed=4.0f;
	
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
		transform.position-=transform.up*speed*Time.deltaTime;
		// At a speed_bat of 4, the 14-unit budget lasts 3.5 seconds.
		liveDistance -= speed*Time.deltaTime;	
		if(liveDistance<0) {
			Destroy (this.gameObject, Time.deltaTime);
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.tag.CompareTo("Sphere") == 0) {
			Destroy (this.gameObject);
		}
	}
}
