using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each job through level 0 as example/ builds it. The engine's state is static, so this is one collection.</summary>
public class GameTests {
	const float Frame = 1.0f / 30;
	const string Best = "KEY_BEST_SCORE";
	static Movement Bat => GameObject.FindGameObjectWithTag("Sphere").GetComponent<Movement>();
	static GameManger Gm => GameObject.FindGameObjectWithTag("GameManger").GetComponent<GameManger>();
	static float Alpha => GameObject.FindGameObjectWithTag("GroundColor").GetComponent<GUITexture>().color.a;
	static GameObject Spawner => Engine.scene.Find(g => g.GetComponent<pordacingPoint>() != null);

	/// <summary>Loads level 0 with the spawner's random items held back unless asked for.</summary>
	static pordacingPoint Load(bool spawning = false) {
		Level0.Load();
		var point = Spawner.GetComponent<pordacingPoint>();
		if(!spawning) {
			point.m_FoodRate = point.m_SpiderRate = point.m_TreeRate = 1e9f;
		}
		Frames(1);
		Engine.sounds.Clear();
		return point;
	}

	static void Frames(int n) {
		for(int i = 0; i < n; i++) {
			Engine.Step(Frame);
		}
	}

	static void Swipe(float from, float to) {
		Engine.Press(from, 400);
		Frames(1);
		Engine.Release(to, 400);
		Frames(7);
	}

	/// <summary>Taps a GUI point, pixels from the top left.</summary>
	static void Tap(float x, float y) {
		Engine.Press(x, Screen.height - y);
		Engine.Release(x, Screen.height - y);
		Frames(1);
	}

	static GameObject Place(Transform prefab, float x, float y) {
		return ((Transform)Object.Instantiate(prefab, new Vector3(x, y, 0), default)).gameObject;
	}

	/// <summary>Places the item on the bat and runs the frame it is eaten in and the one that applies the speed.</summary>
	static void Feed(Transform prefab, int times = 1) {
		for(int i = 0; i < times; i++) {
			Place(prefab, Bat.transform.position.x, Bat.transform.position.y);
			Frames(2);
		}
	}

	static string[] Sounds => Engine.sounds.Select(s => s.clip).ToArray();

	[Fact]
	public void MusicLoopsFromTheFirstFrameAndASwipeRightCarriesTheBat() {
		Level0.Load();
		Frames(1);
		Assert.True(Gm.m_BackGroundMusic.isPlaying);
		Assert.True(Gm.m_BackGroundMusic.loop);
		Swipe(100, 141);
		Assert.Equal(2.6f, Bat.transform.position.x);
		Assert.Contains("m_Wing", Sounds);
	}
}
