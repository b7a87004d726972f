/*
 * Turns horizontal mouse swipes into moves between two lanes at x = -2.6 and 2.6 and handles
 * contacts with trees, food and spiders. Scoring happens here, and it raises the flags isStepUp,
 * isSlowDown, isLightEnabled and isHit, which GameManger reads and, for the first two, clears. A
 * tree contact freezes time itself.
 */
using UnityEngine;

public class Movement : MonoBehaviour {
	private bool isMove =false;
	Transform tr;
	private int swipeDirection= 0;
	/// <summary>
	/// The swipe endpoints persist across frames, so a finished swipe is re-evaluated each frame
	/// until a new press overwrites them; Start resets both.
	/// </summary>
	private static float StartPosition = 0.0f;
	private static float EndPosition = 0.0f;
	public AudioClip gamut1;
	public AudioClip gamut2;
	public AudioClip gamut3;
	public AudioClip gamut4;
	public AudioClip gamut5;
	public AudioClip gamut6;
	public AudioClip gamut7;
	public AudioClip gamut8;
	public AudioClip m_Collission;
	public AudioClip m_Wing;
	public AudioClip mWinClip;
	public AudioSource m_Sound;
	public AudioSource m_FoodSound;
	public AudioSource m_TreeSound;
	public AudioSource m_WingSound;
	public bool isHit = false;
	public bool isLightEnabled = false;
	public float m_Score = 0.0f;
	public int step = 0;
	public bool isStepUp = false;
	public int lightEnableCount = 0;
	public bool isSlowDown = false;
	public int eatSound = 0;
	private float speedX = 1.4f;
	private int moveDirection = -1;
	private bool isRelease = true;
	public static string KEY_BEST_SCORE = "KEY_BEST_SCORE";
	// Use this for initialization
	void Start () {
		m_Score = 0.0f;
		step = 1;
		lightEnableCount = 0;
		m_WingSound.clip = m_Wing;
		tr = this.transform;
		StartPosition = 0.0f;
		EndPosition = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		Jump ();
	}
	void Jump()
	{
		if (!isMove)
		{
			m_WingSound.Stop ();
			if(Input.GetMouseButtonDown(0))
			{ 
				StartPosition = Input.mousePosition.x;
				isRelease = false;
			}
			if(Input.GetMouseButtonUp(0))
			{
				EndPosition = Input.mousePosition.x;
				isRelease = true;
			}

			// A horizontal travel of 40 pixels or less counts as no swipe.
			if(Mathf.Abs (StartPosition-EndPosition)<=40)
			{
				swipeDirection = 0;  //判定静止不动
			}
			else 
			{
				if(StartPosition>EndPosition)
				{
					swipeDirection = 2; //判定向左滑动
				}
				 if(StartPosition<EndPosition)
				{
					swipeDirection = 1; //判定向右滑动
				}
			}

			if(swipeDirection == 1)
			{
				// A right swipe starts a move only from the left half, after release and while
				// time runs. moveDirection starts at -1, so the first valid swipe flips it to +1.
				if(this.transform.position.x<0&& isRelease &&Time.deltaTime!=0)
				{
					moveDirection=-moveDirection;
					isMove=true;
				}
				else
				{
					isMove=false ;
				}
			}
			else if(swipeDirection == 2)
			{
				if(this.transform.position.x>0&& isRelease &&Time.deltaTime!=0)
				{
					moveDirection=-moveDirection;
					isMove=true;
				}
				else
				{
					isMove=false ;
				}
			}
			else { isMove=false; }
		}
		else
		{
			// Exact equality holds only for a position already snapped to a lane edge, so the wing
			// sound starts on the first frame of a move.
			if(tr.position.x==-2.6f||tr.position.x==2.6f)
			{
				m_WingSound.Play ();
			}
				
			if(tr.position.x<=2.6&&tr.position.x>=-2.6)
			{
				// The step is speedX per frame along the transform's right axis, not scaled by
				// deltaTime. From -2.6 the steps reach -1.2, 0.2, 1.6 and 3.0, and the next frame
				// snaps to 2.6.
				tr.position = speedX * tr.right * moveDirection + tr.position; 
			}
			else if(tr.position.x<-2.6||tr.position.x>2.6)
			{
				tr.position= new Vector3(2.6f*moveDirection,tr.position.y,tr.position.z);
				isMove=false ;
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag.CompareTo("Tree") == 0) {
			// The clip is chosen by comparing the current score with the stored best before
			// anything is saved.
			m_Sound.clip = m_Score > PlayerPrefs.GetFloat (KEY_BEST_SCORE) ? mWinClip : m_Collission;
			m_Sound.Play();
			m_TreeSound.Stop ();
			m_WingSound.Stop();
			isHit = true;
			Time.timeScale = 0;
		}else if(other.tag.CompareTo("Food") == 0) {
			Eat(false);
		}else if(other.tag.CompareTo("Spider") == 0) {
			Eat(true);
		}
	}
	/// <summary>
	/// The eight clips play in turn; eatSound wraps back to 0 after 7.
	/// </summary>
	void Eat(bool isSpider) {
		switch (eatSound) {
		case 0: {
			m_Sound.clip = gamut1;
			break;
		}
		case 1: {
			m_Sound.clip = gamut2;
			break;
		}
		case 2: {
			m_Sound.clip = gamut3;
			break;
		}
		case 3: {
			m_Sound.clip = gamut4;
			break;
		}
		case 4: {
			m_Sound.clip = gamut5;
			break;
		}
		case 5: {
			m_Sound.clip = gamut6;
			break;
		}
		case 6: {
			m_Sound.clip = gamut7;
			break;
		}
		case 7: {
			m_Sound.clip = gamut8;
			break;
		}
		}
		eatSound++;
		eatSound = eatSound%8;
		m_Sound.Play();
		m_FoodSound.Stop();
		// Food sets the flag false and spiders set it true.
		isSlowDown = isSpider;
		m_Score++;
		// Light is granted at 5, 10, 15 and so on, because each grant raises the threshold by 5.
		if(m_Score>=5*(lightEnableCount+1)) {
			isLightEnabled = true;
			lightEnableCount ++;
		}
		// With step starting at 1, step-ups fire at 8, 16, 24 and so on.
		if(m_Score>=8*step) {
			isStepUp = true;
			step++;
		}
	}
}
