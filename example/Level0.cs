using UnityEngine;

/// <summary>
/// Level 0 as its scene would hold it, with the public fields wired as the inspector would; every texture and clip
/// is a blank placeholder named after its field.
/// </summary>
public static class Level0 {
	/// <summary>Sets a 480x800 screen, registers level 0 for Application.LoadLevel(0) and loads it.</summary>
	public static void Load() {
		Screen.width = 480;
		Screen.height = 800;
		Engine.levels[0] = Build;
		Engine.Load(0);
	}

	/// <summary>Items spawn at y 6 and leave 14 units lower. The bat (radius 0.4) sits at y -3 and items (0.3) pass 0.2 or
	/// 0 from it on its side, 1.2 or more from it as it crosses the middle; the spawner (0.5) touches each item it spawns.</summary>
	static void Build() {
		var game = Make("GameManger", "GameManger", 0, 0, 0);
		var gm = Wire<GameManger>(game);
		gm.m_BackGroundMusic = game.AddComponent<AudioSource>();
		gm.m_BackGroundMusic.clip = new AudioClip { name = "music" };
		gm.mSound = game.AddComponent<AudioSource>();
		gm.m_MainCamera = game.AddComponent<Camera>();
		Make("Curtain", "GroundColor", 0, 0, 0).AddComponent<GUITexture>();

		var spawner = Make("ProducingPoint", "Untagged", 2.6f, 6, 0.5f);
		var sound = Wire<SoundControler>(spawner);
		sound.treeSound = spawner.AddComponent<AudioSource>();
		sound.skeeterSound = spawner.AddComponent<AudioSource>();
		sound.spiderSound = spawner.AddComponent<AudioSource>();
		var point = spawner.AddComponent<ProducingPoint>();
		point.m_Food = Prefab<Food>("Food");
		point.m_Spider = Prefab<Spider>("Spider");
		point.m_TreeLeft = Prefab<Tree>("Tree");
		point.m_TreeRight = Prefab<Tree>("Tree");

		var bat = Make("Bat", "Sphere", -2.6f, -3, 0.4f);
		var movement = Wire<Movement>(bat);
		movement.m_Sound = bat.AddComponent<AudioSource>();
		movement.m_WingSound = bat.AddComponent<AudioSource>();
		movement.m_FoodSound = sound.skeeterSound;
		movement.m_TreeSound = sound.treeSound;

		for(int i = 0; i < 2; i++) {
			Make("Background", "Untagged", 0, 16 * i, 0).AddComponent<Scroll>();
		}
	}

	/// <summary>An object at (x, y), with a collider of that radius unless it is 0.</summary>
	static GameObject Make(string name, string tag, float x, float y, float radius) {
		var g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, y, 0);
		if(radius > 0) {
			g.AddComponent<Collider>().radius = radius;
		}
		return g;
	}

	/// <summary>An item that the scene does not run, for the spawner to clone.</summary>
	static Transform Prefab<T>(string tag) where T : Component, new() {
		var g = Make(tag, tag, 0, 0, 0.3f);
		var item = g.AddComponent<T>();
		if(item is Tree tree) {
			tree.m_Alarm = g.AddComponent<AudioSource>();
		}
		Engine.scene.Remove(g);
		return g.transform;
	}

	static T Wire<T>(GameObject g) where T : Component, new() {
		var c = g.AddComponent<T>();
		foreach(var f in typeof(T).GetFields()) {
			if(f.FieldType == typeof(Texture)) {
				f.SetValue(c, new Texture { name = f.Name });
			} else if(f.FieldType == typeof(AudioClip)) {
				f.SetValue(c, new AudioClip { name = f.Name });
			}
		}
		return c;
	}
}
