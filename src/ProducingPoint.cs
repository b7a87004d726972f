/*
 * Spawns food, spiders and trees from three countdown timers. When a timer expires, it resets to a
 * random value within 1 of its starting rate, and a single random draw per frame decides whether
 * the spawn happens. Food and spiders need an even draw and trees an odd one, so a tree never
 * spawns in the same frame as food or a spider. Each spawn flips the spawner to the opposite side
 * of x = 0.
 */
using UnityEngine;

public class ProducingPoint : MonoBehaviour {
	private int randomMin = 0;
	/// <summary>
	/// The integer Random.Range excludes the maximum, so draws are 0 to 8, and 5 of the 9 values
	/// are even.
	/// </summary>
	private int randomMax = 9;
	private Food food;
	private Tree tree;
	public Transform m_TreeLeft;
	public Transform m_TreeRight;
	public Transform m_Spider;
	public Transform m_Food;
	private float baseTreeRate=0.0f;
	private float baseFoodRate=0.0f;
	private float baseSpiderRate=0.0f;
	public float m_SpiderRate=12f;
	public float m_FoodRate = 1f;
	public float m_TreeRate = 3.5f;
	void Start () {
		baseTreeRate = m_TreeRate;
		baseSpiderRate = m_SpiderRate;
		baseFoodRate = m_FoodRate;
	}
	
	void Update () {
		m_FoodRate -= Time.deltaTime;
		m_TreeRate -= Time.deltaTime;
		m_SpiderRate -= Time.deltaTime;
		float random = Random.Range(randomMin, randomMax);
		if(m_FoodRate<=0) {
			// The timer resets even when the parity check skips the spawn. A base rate of 1 gives
			// 0 to 2 seconds.
			m_FoodRate = Random.Range(baseFoodRate-1, baseFoodRate+1);
			if(random % 2 == 0) {
				transform.position = new Vector3(-transform.position.x,transform.position.y,transform.position.z);
				// Food is nudged 0.2 units toward the centre from whichever side the spawner now
				// sits on.
				if(transform.position.x>0) {
					Instantiate(m_Food, transform.position-new Vector3(0.2f,0,0), transform.rotation);
				}else {
					Instantiate(m_Food, transform.position+new Vector3(0.2f,0,0), transform.rotation);
				}
			}
		}
		if(m_SpiderRate<=0) {
			m_SpiderRate = Random.Range(baseSpiderRate-1, baseSpiderRate+1);
			if(random % 2 == 0) {
				transform.position = new Vector3(-transform.position.x,transform.position.y,transform.position.z);
				if(transform.position.x>0) {
					Instantiate(m_Spider, transform.position-new Vector3(0.2f,0,0), transform.rotation);
				}else {
					Instantiate(m_Spider, transform.position+new Vector3(0.2f,0,0), transform.rotation);
				}
			}
		
		}
		if(m_TreeRate<=0) {
			// With the default 3.5, the next tree check comes 2.5 to 4.5 seconds later.
			m_TreeRate = Random.Range(baseTreeRate-1, baseTreeRate+1);
			if(random % 2 != 0) {
				transform.position = new Vector3(-transform.position.x,transform.position.y,transform.position.z);
				
				if(transform.position.x>0) {
					Instantiate(m_TreeRight, transform.position, transform.rotation);
				}else {
					Instantiate(m_TreeLeft, transform.position, transform.rotation);
				}
			}
		}
	}
}
