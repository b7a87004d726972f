/*
 * Runs one round: it paces the scrolling world, fades a light curtain, and draws the pause and
 * result dialogs. Speeds and UI state are derived from flags that Movement sets and that this
 * Update clears (isStepUp, isSlowDown, isLightEnabled, isHit). speed_bat drives scrolling, trees
 * and spiders, and speed_food follows from it each frame. Pausing and game over both work through
 * Time.timeScale, which OnGUI reads to choose the dialog. Scores live in PlayerPrefs: SaveScore
 * writes them and ShowDialog reads them back.
 */
using UnityEngine;

[AddComponentMenu("HungerBat")]
public class GameManger : MonoBehaviour
{
	public static GameManger Instance;
	
	public Texture mResultDialog;
	public Texture mPauseDialog;
	public Texture mContinue;
	public Texture mResult;
	public Texture mNight;
	public Texture mPause;
	public Texture mReplay;
	public Texture mReturn;
	
	private Movement m_Bat;
	
	public AudioClip mNightVisionClip;
	public AudioClip mPowerLowClip;
	public AudioSource m_BackGroundMusic;
	public AudioSource mSound;
	
	private Rect pause;
	public  Camera m_MainCamera;
	private float lightLastTime = 0.0f;
	private float lightDownTime = 0.0f;
	public bool isSpeedUp = false;
	public bool isSlowDown = false;
	public bool isBestScoreNew = false;
	public static float SPEED_FOOD = 1.5f;
	public float speed_bat = 4.0f;
	/// <summary>
	/// Recomputed each Update as speed_bat - SPEED_FOOD, so the default speed_bat of 4 gives food
	/// 2.5.
	/// </summary>
	public float speed_food = SPEED_FOOD;
	
	private static string KEY_BEST_SCORE = "KEY_BEST_SCORE";
	
	public float bestScore = 0.0f;
	public float lastScore = 0.0f;
	
	private static string KEY_LAST_SCORE = "KEY_LAST_SCORE";
	
	private GUITexture m_Curtain;
	private float alpha = 0.0f;
	private Rect btnLight;

	/// <summary>
	/// Layout values are fractions of the screen size, computed once in Awake; for example, a
	/// 1080-pixel-wide screen gives imageSize 129.6 and imageMargin 162.
	/// </summary>
	private static float imageSize;
	private static float imageMargin;
	private static float imageYCenter;
	private static float imageYBottom;
	private static float scoreWidth;
	private static float scoreHeight;
	private static float scoreX;
	
	void Awake() {
		Screen.orientation = ScreenOrientation.Portrait;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		imageSize = Screen.width * 0.12f;
		imageMargin = Screen.width * 0.15f;
		imageYCenter = Screen.height * 0.58f;
		imageYBottom = Screen.height * 0.85f;
		scoreX = Screen.width * 0.55f;
		scoreWidth = Screen.width * 0.3f;
		scoreHeight = Screen.height * 0.1f;
	
		btnLight = new Rect(imageMargin, imageYBottom, imageSize, imageSize);
		// Mirrors the light button from the right edge on the same row.
		pause = new Rect(Screen.width - imageMargin - imageSize, imageYBottom, imageSize, imageSize);
		
		Instance = this;
		Time.timeScale = 1.0f;
		m_Curtain = GameObject.FindGameObjectWithTag ("GroundColor").GetComponent<GUITexture> ();
		// Alpha starts at 0, so the curtain begins fully clear.
		m_Curtain.color = new Color (255, 255, 255,alpha);
	}

	void Start () {
		if(!m_BackGroundMusic.isPlaying) {
			m_BackGroundMusic.Play();
			m_BackGroundMusic.loop=true;
		}
		GameObject obj = GameObject.FindGameObjectWithTag ("Sphere");
		if(obj != null) {
			m_Bat = obj.GetComponent<Movement>();
		}
	
		isBestScoreNew = false;
		// The round opens with 15 seconds of light.
		LightUp (15.0f);
	}
	
	void Update () {
		// A step-up multiplies speed_bat by 1.5 only while it is at most 20, so from 4 it goes 6,
		// 9, 13.5, 20.25 and then stops growing. A frame that handles a step-up skips the light
		// countdown.
		if(m_Bat.isStepUp) {
			m_Bat.isStepUp = false;
			if(speed_bat <= 20.0f) {
				speed_bat *= 1.5f;
			}
		}else {
			if(lightLastTime > 0.0f) {
				lightLastTime-=Time.deltaTime;
				// The fade starts when 4 seconds remain: alpha = 1 - t * 0.25 rises from 0 to 1 as
				// t falls from 4 to 0, so t = 2 gives 0.5.
				if(lightLastTime <= lightDownTime) {
					alpha = 1.0f - (lightLastTime * 0.25f);
					lightDownTime -= Time.deltaTime;
				}
			}
		}
		if(m_Bat.isSlowDown) {
			m_Bat.isSlowDown = false;
			// A slowdown only applies at 5 or more, so repeated spider hits cannot push speed_bat
			// much below 5.
			if(speed_bat >= 5f) {
				speed_bat *= 0.9f;
			}
		}
		speed_food = speed_bat - SPEED_FOOD;
		m_Curtain.color = new Color (255, 255, 255,alpha);	
	}
	/// <summary>
	/// Clears the curtain and sets the light countdown to time seconds, with the fade beginning in
	/// the last 4.
	/// </summary>
	void LightUp(float time) {
		alpha = 0.0f;
		lightLastTime = time;
		lightDownTime = 4.0f;
	}
	void OnGUI()
	{
		GUI.skin.button.fontSize = (int) (Screen.height * 0.05f);
		GUI.depth = -2;
		
		// A zero timeScale without a hit means the pause button stopped time, so the pause dialog
		// shows the live score.
		if (Time.timeScale == 0.0f && !m_Bat.isHit) {
			lastScore = m_Bat.m_Score;
			ShowDialog (false);
		}
		if (!m_Bat.isHit && Time.timeScale != 0.0f) {
			// An empty GUIStyle makes the button draw only its texture.
			if (GUI.Button(pause, mPause, new GUIStyle())) {
				Time.timeScale = 0.0f;
			} else if (GUI.Button (btnLight, mNight, new GUIStyle())) {
				// Light is usable only after Movement has granted it (every 5 points). Pressing
				// spends it for 8 seconds; without it, only the power-low clip plays.
				if (m_Bat.isLightEnabled) {
					m_Bat.isLightEnabled = false;
					LightUp (8.0f);
					mSound.clip = mNightVisionClip;
				} else {
					mSound.clip = mPowerLowClip;
				}
				mSound.Play ();
			}
		} 
		// This runs on every OnGUI call while isHit is true, so SaveScore repeats each GUI event.
		// lastScore is read back after saving so that it shows the clamped value.
		if (m_Bat.isHit) {
			Time.timeScale = 0.0f;
			GUI.skin.label.fontSize = (int) (Screen.width * 0.13f);
			GUI.skin.label.alignment = TextAnchor.UpperCenter;
			alpha = 0.0f;
			lightLastTime = 15.0f;
			GUI.backgroundColor = Color.black;
			SaveScore (m_Bat.m_Score);
			lastScore = PlayerPrefs.GetFloat (KEY_LAST_SCORE);
			ShowDialog (true);
		}
	}
	
	/// <summary>
	/// isFinished selects the result or pause texture and makes the right button either reload
	/// scene 0 or simply resume time.
	/// </summary>
	void ShowDialog(bool isFinished) {
		bestScore = PlayerPrefs.GetFloat (KEY_BEST_SCORE);
		GUI.skin.label.fontSize = (int) (Screen.width * 0.08f);
		GUI.DrawTexture(new Rect(0,Screen.height*0.11f, Screen.width, Screen.height*0.6f), isFinished ? mResultDialog : mPauseDialog, ScaleMode.ScaleToFit, true);
		
		MakeStroke (new Rect(scoreX, Screen.height*0.358f, scoreWidth, scoreHeight), lastScore.ToString (), Color.white, Color.black , 1);
		MakeStroke (new Rect(scoreX, Screen.height*0.45f, scoreWidth, scoreHeight), bestScore.ToString () + (isBestScoreNew ? "(新)": string.Empty), Color.white, Color.black, 1);
				
		if(GUI.Button(new Rect(imageMargin, imageYCenter, imageSize, imageSize), mReturn, new GUIStyle())) {
			Quit();
		}
		if(GUI.Button(new Rect(Screen.width - imageMargin - imageSize, imageYCenter, imageSize, imageSize), isFinished ? mReplay : mContinue, new GUIStyle())) {
			if(isFinished) {
				Time.timeScale = 1.0f;
				// timeScale is restored before the reload; otherwise the new scene would start
				// frozen.
				Application.LoadLevel(0);
			}else {
				Time.timeScale = 1.0f;
			}
		}
	}
	
	/// <summary>
	/// Draws the text four times in outlineColor, shifted by outlineWidth up, down, left and right,
	/// then once in txtColor at the original spot. The offsets net to zero before that final draw.
	/// </summary>
	void MakeStroke(Rect position, string txtString, Color txtColor, Color outlineColor, int outlineWidth) {
		position.y -= outlineWidth;
		GUI.color = outlineColor;
		GUI.Label(position, txtString);
		position.y += outlineWidth * 2;
		GUI.Label(position, txtString);
		position.y -= outlineWidth;
		position.x -= outlineWidth;
		GUI.Label(position, txtString);
		position.x += outlineWidth * 2;
		GUI.Label(position, txtString);
		position.x -= outlineWidth;
		
		GUI.color = txtColor;
		GUI.Label(position, txtString);
	}
	
	private void SetScore(float score) {
	}
	private void SpeedUp() {
	}
	/// <summary>
	/// Negative scores are stored as 0. The best score is replaced only when strictly exceeded, and
	/// isBestScoreNew stays true until Start resets it.
	/// </summary>
	private void SaveScore(float score) {
		if (score < 0.0f) {
			score = 0.0f;
		}
		PlayerPrefs.SetFloat (KEY_LAST_SCORE, score);

		if (score > PlayerPrefs.GetFloat (KEY_BEST_SCORE)) {
			isBestScoreNew = true;
			PlayerPrefs.SetFloat (KEY_BEST_SCORE, score);
		}
	}
	private void Quit() {
		Application.Quit ();
	}
}
