// The start: plays the build's scenes as Unity and a player would, printing the logs and what the screen shows.
// `-- snapshot` lays Level001 with a SnapshotScript instead.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Set before any LoadScene, because LoadScene looks scene names up in this list and Frame lays the
// chosen scene from it.
Engine.scenes = Scenes.build;
if (args.Contains("snapshot")) {
	// Element 1 is Level001; the added action runs after the level is laid, so the snapshot object
	// joins the scene's own objects.
	Scenes.build[1].lay += () => new GameObject("Snapshot").AddComponent<SnapshotScript>();
	// LoadScene only records the index, and the scene is laid at the end of the next frame; 0.06
	// seconds is three frames of 0.02, enough to lay it and then let its scripts start and update.
	SceneManager.LoadScene("Level001");
	Engine.Run(0.06f);
	Console.WriteLine($"Snapshot: timeScale {Time.timeScale}, player control enabled {Find<PlayerController>("Player").enabled}, capture at {Path.GetFullPath("Captures/Level001.png")}");
	return;
}

Step("Intro");
SceneManager.LoadScene("Intro");
Engine.Run(0.04f);
GameController game = GameController.control;
Console.WriteLine($"Progress: highest world {game.highestWorld} level {game.highestLevel}, last played {game.lastWorldPlayed}-{game.lastLevelPlayed}, "
	+ $"trails {game.trails}, particles {game.particles}, Level001 high score {game.getScore(0, 1)}, total {game.getScore()}");
MenuUIController menu = Find<MenuUIController>("Menu");
menu.settingsClicked();
// Two frames (0.04 s) let the scripts run Start and Update after the click.
Engine.Run(0.04f);
Console.WriteLine($"Settings: trails {Find<Toggle>("Trails").isOn}, particles {Find<Toggle>("Particles").isOn}; trails off, ok");
Find<Toggle>("Trails").isOn = false;
Find<SettingsUIController>("Settings").ok();
Console.WriteLine("Player's trail enabled: " + Find<TrailRenderer>("Player").enabled);
menu.playClicked();
Engine.Run(0.04f);
Console.WriteLine("Worlds interactable: " + string.Join(" ", Find<WorldMenuUIController>("WorldMenu").worlds.Select(w => w.GetComponent<Button>().interactable)));
menu.setWorldClicked(0);
Engine.Run(0.04f);
ShowLevels();
menu.setLevelClicked(1);
// Two frames after picking level 1, so the level's scene is laid and started before its texts are
// read.
Engine.Run(0.04f);

Step("Level001: Vertical held, then the mouse pressed in the upper right quadrant");
Show("LevelGUI", "TimerGUI");
// Axis values stay in Input.axes until overwritten, so Vertical reads 1 on every frame that
// follows.
Input.axes["Vertical"] = 1;
Engine.Run(1.6f);
Input.mouseDown = true;
// On the 800 by 600 screen, x 600 and y 500 are both past the centre (400, 300), so with y counted
// upward this is the upper right quadrant.
Input.mousePosition = new Vector3(600, 500, 0);
Engine.Run(0.4f);
Input.mouseDown = false;
Console.WriteLine($"Running: player at {Where("Player")}, camera at {Where("Main Camera")}, patrolling enemy at {Where("Enemy")}, barrier at {Where("Barrier")}");
Console.WriteLine($"FPS label '{GUI.drawn.text}' at y {GUI.drawn.position.y} of {Screen.height}");
Show("TimerGUI");
// Runs at most 500 frames (10 s), stopping as soon as the camera controller is disabled; Run tests
// the condition before every frame.
Engine.Run(10, () => !Find<CameraController>("Main Camera").enabled);
Show("TimerGUI", "ScoreGUI");
Console.WriteLine("End segments' materials: " + string.Join(" ", GameObject.FindGameObjectsWithTag("End").Select(e => e.GetComponent<MeshRenderer>().material.name)));
Engine.Run(1);
Console.WriteLine($"Player flying out at {Where("Player")}");
// Waits for the next scene to be laid; the following two frames let its objects run Start before
// the next step reads them.
Engine.Run(5, () => SceneManager.GetActiveScene().name != "Level001");
Engine.Run(0.04f);

Step("Level002, play 1: held back until the countdown runs out");
Show("LevelGUI", "TimerGUI");
Input.axes["Vertical"] = -1;
Engine.Run(10, () => game.timeOut);
Show("EndText", "TimerGUI", "ScoreGUI");
Falls();
Console.WriteLine("Replay");
Find<LevelController>("LevelController").Replay();
Engine.Run(0.04f);

Step("Level002, play 2: running into the chasing enemy");
Input.axes["Vertical"] = 1;
Engine.Run(10, () => GameObject.Find("EndPanel") != null);
Show("EndText", "TimerGUI");
Falls();
Console.WriteLine("Return");
Find<LevelController>("LevelController").Return();
Engine.Run(0.04f);
Step("Back in " + SceneManager.GetActiveScene().name);
ShowLevels();

static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

static Vector3 Where(string name) => Find<Transform>(name).position;

static void Falls() {
	// 25 frames of falling before the player's position, gravity and particle rate are read.
	Engine.Run(0.5f);
	Console.WriteLine($"Player falls: at {Where("Player")}, gravity {Find<Rigidbody>("Player").useGravity}, particle rate {Find<ParticleSystem>("Player").emission.rateOverTime.constant}");
}

static void Step(string title) => Console.WriteLine($"\n== {title}");

static void Show(params string[] texts) =>
	Console.WriteLine(string.Join(", ", texts.Select(name => $"{name} '{Find<Text>(name).text}'")));

// Prints the world title, then each level button's sprite name, marking any button that is not
// interactable as locked.
static void ShowLevels() {
	LevelMenuUIController levels = Find<LevelMenuUIController>("LevelMenu");
	Console.WriteLine($"{levels.textWorld.GetComponent<Text>().text} levels: "
		+ string.Join(" ", levels.levels.Select(l => l.GetComponent<Image>().sprite.name + (l.GetComponent<Button>().interactable ? "" : "(locked)"))));
}
