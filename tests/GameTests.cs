/*
 * Drives level 0 through the stub engine's frame loop and checks the bat, items, light, sounds,
 * GUI and saved best score. Every test starts with Level0.Load or the Load helper, then steps
 * frames with Frames, Swipe, Tap, Feed or HitTree. It asserts on transforms, Engine.sounds,
 * Engine.drawn, Time and PlayerPrefs. Engine, Time and PlayerPrefs are static and outlive a test,
 * so timeScale, quit and the best score are set explicitly where they matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each job through level 0 as example/ builds it. The engine's state is static, so this is one collection.</summary>
public class GameTests {
	/// <summary>
	/// It matches the host's step, so 30 frames are one second of game time.
	/// </summary>
	const float Frame = 1.0f / 30;
	const string Best = "KEY_BEST_SCORE";
	/// <summary>
	/// These are looked up on every use because a replay rebuilds the scene from new objects.
	/// </summary>
	static Movement Bat => GameObject.FindGameObjectWithTag("Sphere").GetComponent<Movement>();
	static GameManger Gm => GameObject.FindGameObjectWithTag("GameManger").GetComponent<GameManger>();
	static float Alpha => GameObject.FindGameObjectWithTag("GroundColor").GetComponent<GUITexture>().color.a;
	static GameObject Spawner => Engine.scene.Find(g => g.GetComponent<ProducingPoint>() != null);

	/// <summary>Loads level 0 with the spawner's random items held back unless asked for.</summary>
	static ProducingPoint Load(bool spawning = false) {
		// A pause or tree in an earlier test can leave timeScale at 0, which would make every
		// deltaTime 0.
		Time.timeScale = 1.0f;
		Level0.Load();
		var point = Spawner.GetComponent<ProducingPoint>();
		if(!spawning) {
			// The rates are set before the first Step, which is the frame that runs Awake and
			// Start.
			point.m_FoodRate = point.m_SpiderRate = point.m_TreeRate = 1e9f;
		}
		Frames(1);
		// The first frame's sounds, such as the music, are dropped so the asserts see only what
		// the test causes.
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
		// The seven frames after the release pass before the bat's x is read.
		Frames(7);
	}

	/// <summary>Taps a GUI point, pixels from the top left.</summary>
	static void Tap(float x, float y) {
		Engine.Press(x, Screen.height - y);
		Engine.Release(x, Screen.height - y);
		Frames(1);
	}

	static GameObject Place(Transform prefab, float x, float y) {
		// Instantiate returns the clone of what it was given, here the Transform, so the cast
		// holds.
		return ((Transform)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), default)).gameObject;
	}

	/// <summary>Places the item on the bat and runs the frame it is eaten in and the one that applies the speed.</summary>
	static void Feed(Transform prefab, int times = 1) {
		for(int i = 0; i < times; i++) {
			// Placed at the bat's centre, the item is at distance 0, under the 0.7 sum of the
			// radii, so the next collision pass reports the touch.
			Place(prefab, Bat.transform.position.x, Bat.transform.position.y);
			Frames(2);
		}
	}

	static void HitTree(ProducingPoint point) {
		Place(point.m_TreeLeft, Bat.transform.position.x, Bat.transform.position.y);
		Frames(1);
	}

	static string[] Sounds => Engine.sounds.Select(s => s.clip).ToArray();

	[Fact]
	public void MusicLoopsFromTheFirstFrameAndASwipeRightCarriesTheBat() {
		Level0.Load();
		Frames(1);
		Assert.True(Gm.m_BackGroundMusic.isPlaying);
		Assert.True(Gm.m_BackGroundMusic.loop);
		// A 41-pixel swipe moves the bat, while the 40-pixel one in the next test does not.
		Swipe(100, 141);
		Assert.Equal(2.6f, Bat.transform.position.x);
		Assert.Contains("m_Wing", Sounds);
	}

	[Fact]
	public void TheLightLasts15SecondsAndFadesOverItsLast4() {
		Load();
		// Counting Load's frame, this is 300 frames, or 10 s, still before the fade from 11 to 15
		// s; 390 frames is 13 s, giving (13 - 11) / 4 = 0.5.
		Frames(299);
		Assert.Equal(0.0f, Alpha);
		Frames(90);
		Assert.Equal(0.5f, Alpha, 0.02f);
		Frames(61);
		Assert.Equal(1.0f, Alpha, 0.02f);
	}

	[Fact]
	public void ShortOwnSideOrFrozenSwipesLeaveTheBat() {
		Load();
		Swipe(100, 140);
		Assert.Equal(-2.6f, Bat.transform.position.x);
		Swipe(400, 100);
		Assert.Equal(-2.6f, Bat.transform.position.x);
		// This tap is the pause button, so the following swipe runs with timeScale 0.
		Tap(379, 708);
		Swipe(100, 400);
		Assert.Equal(-2.6f, Bat.transform.position.x);
		Assert.DoesNotContain("m_Wing", Sounds);
	}

	[Fact]
	public void ACorridorTileMovesAtTheBatSpeedAndWraps() {
		Load();
		var tile = Engine.scene.Find(g => g.GetComponent<Scroll>() != null).transform;
		float y = tile.position.y;
		Frames(30);
		Assert.Equal(y - Gm.speed_bat, tile.position.y, 0.01f);
		tile.position = new Vector3(0, -15.9f, 0);
		Frames(1);
		// At -15.9, one frame carries the tile past -16, and it comes back up by 32, the span of
		// the two 16-unit tiles.
		Assert.Equal(-15.9f - Gm.speed_bat * Frame + 32, tile.position.y, 0.001f);
	}

	[Fact]
	public void EachSpawnSwitchesTheSpawnersSide() {
		var point = Load(spawning: true);
		// The bat is far below every item, so none touches it and ends the run.
		Bat.transform.position = new Vector3(-2.6f, -100, 0);
		var seen = new HashSet<GameObject>();
		for(int i = 0; i < 600; i++) {
			float x = point.transform.position.x;
			Frames(1);
			// seen.Add in the filter keeps only clones new this frame; an odd count means the
			// spawner's x is negated.
			var spawned = Engine.scene.Where(g => g.name.EndsWith("(Clone)") && seen.Add(g)).ToList();
			Assert.Equal(spawned.Count % 2 == 1 ? -x : x, point.transform.position.x);
			foreach(var g in spawned) {
				Assert.Equal(g.tag == "Tree" ? 2.6f : 2.4f, Math.Abs(g.transform.position.x), 0.001f);
			}
		}
		Assert.True(seen.Count >= 3);
	}

	[Fact]
	public void ItemsMoveAtTheirSpeedsAndLeaveAfter14Units() {
		var point = Load();
		var food = Place(point.m_Food, 2.4f, 2);
		var spider = Place(point.m_Spider, 2.4f, -1);
		var tree = Place(point.m_TreeRight, 2.6f, -4);
		Frames(30);
		// In one second, food falls 2.5 units, which is 4 minus 1.5, while spiders and trees fall
		// 4.
		Assert.Equal(-0.5f, food.transform.position.y, 0.01f);
		Assert.Equal(-5.0f, spider.transform.position.y, 0.01f);
		Assert.Equal(-8.0f, tree.transform.position.y, 0.01f);
		// After 160 frames the spider and tree have fallen 21.3 units, past 14, but the food only
		// 13.3; by 180 frames the food has fallen 15.
		Frames(130);
		Assert.Contains(food, Engine.scene);
		Assert.DoesNotContain(spider, Engine.scene);
		Assert.DoesNotContain(tree, Engine.scene);
		Frames(20);
		Assert.DoesNotContain(food, Engine.scene);
	}

	[Fact]
	public void ItemsLeaveOnTouchingTheBatAndFoodOnTouchingASpider() {
		var point = Load();
		// The spider is 0.5 above the bat, inside 0.7; the other food shares the spider's point,
		// so the food leaves and the spider stays.
		var eaten = new[] { Place(point.m_Food, -2.6f, -3), Place(point.m_Spider, -2.6f, -2.5f) };
		var food = Place(point.m_Food, 2.4f, 0);
		var spider = Place(point.m_Spider, 2.4f, 0);
		Frames(1);
		Assert.Empty(Engine.scene.Intersect(eaten.Append(food)));
		Assert.Contains(spider, Engine.scene);
	}

	[Fact]
	public void CuesLoopOnTheirSideStopForATreeAndPauseWithTime() {
		var point = Load();
		var sound = Spawner.GetComponent<SoundControler>();
		Place(point.m_Food, 2.4f, 6);
		Frames(1);
		Assert.Equal(("skeeterClip", 1.0f), Engine.sounds.Single());
		Assert.True(sound.skeeterSound.loop);
		point.transform.position = new Vector3(-2.6f, 6, 0);
		Place(point.m_Spider, -2.4f, 6);
		Place(point.m_TreeLeft, -2.6f, 6);
		Frames(1);
		Assert.Equal(("treeClip", -1.0f), Engine.sounds.Last());
		Assert.False(sound.skeeterSound.isPlaying || sound.spiderSound.isPlaying);
		Tap(379, 708);
		Frames(1);
		Assert.False(sound.treeSound.isPlaying);
		Engine.sounds.Clear();
		Tap(379, 492);
		Frames(1);
		Assert.True(sound.treeSound.isPlaying);
		Assert.Equal(new[] { "treeClip" }, Sounds);
	}

	[Fact]
	public void EatingScoresPlaysTheNextClipAndGrantsNightVision() {
		var point = Load();
		var bat = Bat;
		Place(point.m_Food, 2.4f, 6);
		Frames(1);
		Feed(point.m_Spider);
		// A spider is expected to score 1 here; then four more food make 5 points, which grants
		// night vision.
		Assert.Equal(1.0f, bat.m_Score);
		Assert.Equal(4.0f, Gm.speed_bat);
		Assert.False(bat.m_FoodSound.isPlaying);
		Feed(point.m_Food, 3);
		Assert.False(bat.isLightEnabled);
		Feed(point.m_Food);
		Assert.True(bat.isLightEnabled);
		Feed(point.m_Food, 4);
		// Nine eats play gamut1 to gamut8 and then gamut1 again.
		Assert.Equal(Enumerable.Range(0, 9).Select(i => "gamut" + (i % 8 + 1)), Sounds.Where(s => s.StartsWith("gamut")));
		Assert.Equal(6.0f, Gm.speed_bat);
		Feed(point.m_Spider);
		// A spider cuts speed by a tenth: 6 becomes 5.4.
		Assert.Equal(5.4f, Gm.speed_bat, 0.001f);
	}

	[Fact]
	public void SpeedGrowsEvery8PointsUntilItPasses20AndFoodStays1Point5Slower() {
		var point = Load();
		float before = 4.0f;
		// Every 8 food multiply speed by 1.5: 4, 6, 9, 13.5, 20.25; past 20 it stays.
		foreach(float speed in new[] { 6, 9, 13.5f, 20.25f, 20.25f }) {
			Feed(point.m_Food, 7);
			Assert.Equal(before, Gm.speed_bat, 0.001f);
			Feed(point.m_Food);
			Assert.Equal(speed, Gm.speed_bat, 0.001f);
			Assert.Equal(speed - 1.5f, Gm.speed_food, 0.001f);
			before = speed;
		}
	}

	[Fact]
	public void NightVisionSpendsACharge() {
		Load();
		// 360 frames is 12 s, a quarter into the fade; with no charge, the tap only plays the
		// low-power clip.
		Frames(359);
		Tap(100, 708);
		Assert.Equal(new[] { "mPowerLowClip" }, Sounds);
		Assert.Equal(0.25f, Alpha, 0.02f);
		Bat.isLightEnabled = true;
		Engine.sounds.Clear();
		Tap(100, 708);
		Assert.Equal(new[] { "mNightVisionClip" }, Sounds);
		Assert.False(Bat.isLightEnabled);
		Frames(1);
		Assert.Equal(0.0f, Alpha);
		Frames(179);
		Assert.Equal(0.5f, Alpha, 0.02f);
	}

	[Fact]
	public void PauseShowsTheLiveScoreContinuesAndReturnQuits() {
		PlayerPrefs.SetFloat(Best, 7);
		var point = Load();
		Feed(point.m_Food, 2);
		Tap(379, 708);
		Frames(1);
		Assert.Equal(0.0f, Time.timeScale);
		// The pause dialog shows the live score 2 beside the best score 7.
		Assert.Equal(new[] { "mPauseDialog", "2", "7", "mReturn", "mContinue" }, Engine.drawn.Distinct());
		Tap(379, 492);
		Assert.Equal(1.0f, Time.timeScale);
		Tap(379, 708);
		// quit is static, so it is cleared here to prove that this tap sets it.
		Engine.quit = false;
		Tap(100, 492);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ATreeEndsTheRunAndOnlyAGreaterScoreIsANewBest() {
		// With the best at 1, a score of 1 ties and is not marked new, but 2 is; Distinct on the
		// expected list merges the two "1"s.
		PlayerPrefs.SetFloat(Best, 1);
		foreach(int score in new[] { 1, 2 }) {
			var point = Load();
			Feed(point.m_Food, score);
			HitTree(point);
			Assert.Equal(0.0f, Time.timeScale);
			Assert.Contains(score == 2 ? "mWinClip" : "m_Collission", Sounds);
			Assert.Equal(new[] { "mResultDialog", score + "", score == 2 ? "2(新)" : "1", "mReturn", "mReplay" }.Distinct(), Engine.drawn.Distinct());
			Assert.Equal(score, PlayerPrefs.GetFloat(Best));
		}
	}

	[Fact]
	public void ReplayStartsAgainKeepingTheBest() {
		var point = Load();
		Feed(point.m_Food, 3);
		HitTree(point);
		float best = PlayerPrefs.GetFloat(Best);
		// LoadLevel acts at the end of the tap's frame, and the extra frame runs the new scene
		// with timeScale restored.
		Tap(379, 492);
		Frames(1);
		Assert.NotEqual(0.0f, Time.deltaTime);
		Assert.Equal(0.0f, Bat.m_Score);
		Assert.Equal(4.0f, Gm.speed_bat);
		Assert.Equal(best, PlayerPrefs.GetFloat(Best));
	}
}
