/*
 * Scrolls the object down at GameManger's speed_bat and lifts it 32 units once y reaches -16, so a
 * position of -16.1 becomes 15.9.
 */
using UnityEngine;

public class Scroll : MonoBehaviour
{
	public  GameManger gm;
	public float speed = 2.0f;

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
		if(transform.position.y<=-16) {
			transform.position = new Vector3(transform.position.x,transform.position.y+32,transform.position.z);
		}
	}
}
