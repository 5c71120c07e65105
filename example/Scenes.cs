// The build's scenes, laid in code as Unity's scene files would lay them (no scene files are written):
// every object and field that the scripts look up or read.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// Position in this array is the build index: Intro 0, Level001 1, Level002 2. Level001 gets 8
	/// seconds and next level 1 with a two-point patrol path; Level002 gets 2.5 seconds, next level
	/// 0, and a chasing enemy whose path is one point given twice.
	/// </summary>
	public static readonly (string name, Action lay)[] build = {
		("Intro", Intro),
		("Level001", () => Level(8, 1, EnemyController.Behaviour.Patrol, new Vector3(10, 2, -5), new Vector3(30, 2, -5))),
		("Level002", () => Level(2.5f, 0, EnemyController.Behaviour.Chase, new Vector3(25, 2, 0), new Vector3(25, 2, 0))),
	};

	static GameObject Lay(string name, string tag = "Untagged") => new GameObject(name) { tag = tag };
	/// <summary>
	/// Lays a fresh object with that name and tag and returns the new T on it, so a caller can
	/// reach both the component and its gameObject.
	/// </summary>
	static T Lay<T>(string name, string tag = "Untagged") where T : Component, new() => Lay(name, tag).AddComponent<T>();

	static GameObject Player(int speed) {
		GameObject player = Lay("Player", "Player");
		// Every player starts at (-8, 2, 0) with gravity off, so the engine's physics adds no fall
		// until gravity is turned on; speed is 0 in the Intro and 10 in the levels.
		player.transform.position = new Vector3(-8, 2, 0);
		player.AddComponent<Rigidbody>().useGravity = false;
		player.AddComponent<TrailRenderer>();
		player.AddComponent<ParticleSystem>();
		player.AddComponent<PlayerController>().speed = speed;
		return player;
	}

	public static void Intro() {
		Lay<GameController>("GameController", "GameController");
		Player(0);
		MenuUIController menu = Lay<MenuUIController>("Menu");
		menu.homeMenu = Lay<UIController>("Home").gameObject;
		WorldMenuUIController worlds = Lay<WorldMenuUIController>("WorldMenu");
		worlds.scroller = worlds.gameObject.AddComponent<ScrollRect>();
		menu.worldMenu = worlds.gameObject;
		LevelMenuUIController levels = Lay<LevelMenuUIController>("LevelMenu");
		levels.scroller = levels.gameObject.AddComponent<ScrollRect>();
		levels.textWorld = Lay<Text>("WorldTitle").gameObject;
		menu.levelMenu = levels.gameObject;
		// Fills ten world slots named WorldButton0 to WorldButton9 and ten level slots named
		// LevelButton1 to LevelButton10; each level button also gets the Image whose sprite the
		// example prints.
		for (int i = 0; i < 10; i++) {
			worlds.worlds[i] = Lay<Button>("WorldButton" + i).gameObject;
			levels.levels[i] = Lay<Button>("LevelButton" + (i + 1)).gameObject;
			levels.levels[i].AddComponent<Image>();
		}
		SettingsUIController settings = Lay<SettingsUIController>("Settings");
		settings.trails = Lay<Toggle>("Trails").gameObject;
		settings.particles = Lay<Toggle>("Particles").gameObject;
		menu.settingsMenu = settings.gameObject;
	}

	public static void Level(float time, int nextLevel, EnemyController.Behaviour behaviour, params Vector3[] path) {
		Lay<GameController>("GameController", "GameController");
		GameObject player = Player(10);
		// Only level players get a collider; together with the player's Rigidbody this lets the
		// engine's physics test it against the End boxes and the enemy.
		player.AddComponent<Collider>();
		PlayerAudioController audio = player.AddComponent<PlayerAudioController>();
		audio.sound = player.AddComponent<AudioSource>();
		audio.start = new AudioClip { name = "start" };
		audio.end = new AudioClip { name = "end" };
		Lay<CameraController>("Main Camera", "MainCamera");
		// z takes 0 and 4, so two End segments stand side by side at x 40, each a 2 by 4 by 3
		// trigger box.
		for (int z = 0; z < 8; z += 4) {
			GameObject end = Lay("End", "End");
			end.transform.position = new Vector3(40, 2, z);
			end.AddComponent<MeshRenderer>();
			Collider box = end.AddComponent<Collider>();
			box.isTrigger = true;
			box.size = new Vector3(2, 4, 3);
			end.AddComponent<EndController>().endActiveMaterial = new Material { name = "EndActive" };
		}
		LevelController level = Lay<LevelController>("LevelController", "LevelController");
		level.time = time;
		level.nextLevel = nextLevel;
		GameUIController gui = Lay<GameUIController>("GUI");
		Lay<Text>("LevelGUI");
		Lay<Text>("TimerGUI");
		Lay<Text>("ScoreGUI");
		gui.endGUI = Lay("EndPanel");
		gui.endGUIText = Lay<Text>("EndText").gameObject;
		Lay<FPSDisplay>("FPS");
		GameObject enemy = Lay("Enemy", "Enemy");
		// The enemy starts at the first path point: (10, 2, -5) in Level001 and (25, 2, 0) in
		// Level002, further along x than the player at -8.
		enemy.transform.position = path[0];
		enemy.AddComponent<Rigidbody>().useGravity = false;
		enemy.AddComponent<Collider>();
		EnemyController enemyController = enemy.AddComponent<EnemyController>();
		enemyController.active = true;
		enemyController.behaviour = behaviour;
		enemyController.path = path;
		enemyController.speed = 1;
		BarrierController barrier = Lay<BarrierController>("Barrier");
		barrier.active = true;
		barrier.origin = new Vector3(15, 2, 6);
		barrier.target = new Vector3(25, 2, 6);
	}
}
