/*
 * Moves the object down its local up axis each frame at GameManger's speed_food and destroys it
 * after it has travelled liveDistance or touched an object tagged Sphere or Spider.
 */
using UnityEngine;

public class Food : MonoBehaviour {
	private GameManger gm;

	public float speed=1.5f;

	public float liveDistance=14.0f;

	void Start () {
		GameObject gmObj = GameObject.FindGameObjectWithTag ("GameManger");
		if(gmObj != null) {
			gm = gmObj.GetComponent<GameManger>();
		}
	}
	
	void Update () {
		if(gm != null) {
			speed = gm.speed_food;
		}
		transform.position-=transform.up*speed*Time.deltaTime;
		// liveDistance is a distance budget, not a time: at the default 1.5 units per second, 14
		// units last about 9.3 seconds.
		liveDistance -= speed*Time.deltaTime;	
		if(liveDistance<0) {
			Destroy (this.gameObject, Time.deltaTime);
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.tag.CompareTo("Sphere") == 0 || other.tag.CompareTo("Spider") == 0) {
			Destroy (this.gameObject);
		}
	}
}
