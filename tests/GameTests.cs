using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test lays the example's scenes on the stand-in engine and plays frames through the scripts as the scenes join them.
public class GameTests {
	/// <summary>
	/// Collects every Console line, so tests can count or search log messages such as clip names
	/// and scores.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public GameTests() {
		// Each test gets its own empty folder, so a save from one test never leaks into another,
		// and relative paths such as Captures/ land inside it.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Directory.SetCurrentDirectory(Application.persistentDataPath);
		Engine.scenes = Scenes.build;
		Console.SetOut(log);
	}

	/// <summary>
	/// Read at each use rather than kept in a field, since Engine.Clear destroys every object
	/// between Play calls.
	/// </summary>
	static GameController game => GameController.control;
	static string Scene => SceneManager.GetActiveScene().name;
	static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	static string Text(string name) => Find<Text>(name).text;
	static Vector3 Where(string name) => Find<Transform>(name).position;
	/// <summary>
	/// GameObject.Find skips inactive objects, so this tells whether a panel is currently active.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name) != null;

	/// <summary>
	/// LoadScene only queues the index and the scene is laid at the end of the first frame, so the
	/// second frame is the first in which the new scene's scripts run Start and Update.
	/// </summary>
	static void Play(string scene) {
		Engine.Clear();
		SceneManager.LoadScene(scene);
		Engine.Run(0.04f);
	}

	/// <summary>
	/// Holds the forward axis for up to 10 s (500 frames) until the main camera's controller is
	/// disabled, which the tests take as the level's end.
	/// </summary>
	static void RunToTheEnd() {
		Input.axes["Vertical"] = 1;
		Assert.True(Engine.Run(10, () => !Find<CameraController>("Main Camera").enabled));
	}

	[Fact]
	public void ProgressComesBackAfterARestart() {
		Play("Intro");
		game.setWorld(1);
		game.setLevel(3);
		game.setHighestLevel();
		game.setScore(1, 3, 500);
		game.trails = game.particles = false;
		// The second Play rebuilds everything from nothing, so the checked values can only come
		// from the saved file.
		game.Save();
		Play("Intro");
		Assert.Equal((1, 3, 1, 3, 500, false, false),
			(game.highestWorld, game.highestLevel, game.lastWorldPlayed, game.lastLevelPlayed, game.getScore(1, 3), game.trails, game.particles));
	}

	[Fact]
	public void DamagedOrTruncatedSaveKeepsTheDefaults() {
		Play("Intro");
		game.highestLevel = 4;
		game.Save();
		string file = Application.persistentDataPath + "/PlayerData.sav";
		byte[] saved = File.ReadAllBytes(file), badGrid = saved.ToArray();
		BitConverter.GetBytes(-1).CopyTo(badGrid, 18);   // the first grid's rows, after four ints and two bools
		// A file cut at 100 bytes and one whose first grid claims -1 rows must both fall back to
		// the defaults (highestLevel 0, trails on) and each log one "Datos no validos" line,
		// counted below.
		foreach (byte[] data in new[] { saved[..100], badGrid }) {
			File.WriteAllBytes(file, data);
			Play("Intro");
			Assert.Equal((0, true), (game.highestLevel, game.trails));
		}
		Assert.Equal(2, Regex.Matches(log.ToString(), "Datos no validos: ").Count);
	}

	[Fact]
	public void MainMenuLeadsToALevelAndBackToTheLastWorld() {
		Play("Intro");
		MenuUIController menu = Find<MenuUIController>("Menu");
		Assert.True(Shown("Home") && !Shown("WorldMenu"));
		// Each click swaps which panel is active; Shown relies on Find skipping inactive objects.
		menu.playClicked();
		Assert.True(Shown("WorldMenu") && !Shown("Home"));
		menu.settingsClicked();
		Assert.True(Shown("Settings") && !Shown("WorldMenu"));
		menu.setWorldClicked(0);
		Assert.True(Shown("LevelMenu") && !Shown("Settings"));
		menu.setLevelClicked(2);
		// Two frames, because the level load happens at the end of the first.
		Engine.Run(0.04f);
		Assert.Equal(("Level002", 0, 2), (Scene, game.getWorld(), game.getLevel()));
		// The world is changed while in the level, so Return must open the level menu on world 3,
		// not on the world first picked.
		game.setWorld(3);
		Find<LevelController>("LevelController").Return();
		Engine.Run(0.04f);
		Assert.True(Shown("LevelMenu") && !Shown("Home"));
		Assert.Equal("World 3", Text("WorldTitle"));
	}

	[Fact]
	public void PlayButtonLoadsTheFirstLevel() {
		Play("Intro");
		Find<UIController>("Home").PlayButton();
		// One frame is enough here: the queued load runs at its end.
		Engine.Run(0.02f);
		Assert.Equal("Level001", Scene);
	}

	[Fact]
	public void WorldMenuUnlocksTheNextWorldOnlyAfterItsTenthLevel() {
		Play("Intro");
		game.highestWorld = 1;
		game.highestLevel = 9;
		Find<MenuUIController>("Menu").playClicked();
		Engine.Run(0.02f);
		WorldMenuUIController menu = Find<WorldMenuUIController>("WorldMenu");
		// With highestWorld 1 and highestLevel 9, worlds 0 and 1 are open; reaching level 10 opens
		// world 2, checked after updateImages redraws the buttons.
		Assert.Equal(Enumerable.Range(0, 10).Select(w => w <= 1), menu.worlds.Select(w => w.GetComponent<Button>().interactable));
		game.highestLevel = 10;
		menu.updateImages();
		Assert.Equal(Enumerable.Range(0, 10).Select(w => w <= 2), menu.worlds.Select(w => w.GetComponent<Button>().interactable));
	}

	[Fact]
	public void LevelMenuShowsImagesAndUnlocksByWorld() {
		string images = Path.Combine(AppContext.BaseDirectory, "Resources", "LevelImages");
		// Gives level 5 of world 1 its own image; Resources.Load only checks that the file exists,
		// so the menu should show Level105 there and fall back to LevelXY for level 4.
		File.Copy(Path.Combine(images, "LevelXY.png"), Path.Combine(images, "Level105.png"), true);
		Play("Intro");
		game.highestWorld = 1;
		game.highestLevel = 3;
		MenuUIController menu = Find<MenuUIController>("Menu");
		GameObject[] levels = menu.levelMenu.GetComponent<LevelMenuUIController>().levels;
		bool[] Unlocked(int world) {
			menu.setWorldClicked(world);
			return levels.Select(l => l.GetComponent<Button>().interactable).ToArray();
		}
		// On the highest world, levels up to highestLevel + 1 (here 4) are open; a lower world has
		// all ten open, a higher one only its first.
		Assert.Equal(Enumerable.Range(1, 10).Select(l => l <= 4), Unlocked(1));
		Assert.Equal("World 1", Text("WorldTitle"));
		Assert.Equal(new[] { "LevelXY", "Level105" }, levels[3..5].Select(l => l.GetComponent<Image>().sprite.name));
		Assert.All(Unlocked(0), Assert.True);
		Assert.Equal(Enumerable.Range(1, 10).Select(l => l == 1), Unlocked(2));
		File.Delete(Path.Combine(images, "Level105.png"));
	}

	[Fact]
	public void SettingsShowAndApplyTheSavedQuality() {
		Play("Intro");
		game.particles = false;
		Find<MenuUIController>("Menu").settingsClicked();
		// These changes precede the panel's next frame, which overwrites them with the saved
		// values: trails on, particles off.
		Find<Toggle>("Trails").isOn = false;
		Find<Toggle>("Particles").isOn = true;
		Engine.Run(0.02f);
		Assert.Equal((true, false), (Find<Toggle>("Trails").isOn, Find<Toggle>("Particles").isOn));
		Find<Toggle>("Trails").isOn = false;
		// ok applies the toggles to the player at once and saves them, as the later Play reads
		// them back.
		Find<SettingsUIController>("Settings").ok();
		Assert.False(Find<TrailRenderer>("Player").enabled);
		Assert.False(Find<ParticleSystem>("Player").emission.enabled);
		Play("Intro");
		Assert.Equal((false, false), (game.trails, game.particles));
	}

	[Fact]
	public void LevelStartsWithItsTimeAndTheStartClip() {
		Play("Level001");
		Assert.Equal(("0-01", "8.00", "8.00"), (Text("LevelGUI"), Text("TimerGUI"), game.getTime()));
		Assert.Contains("Playing clip start", log.ToString());
	}

	[Fact]
	public void PlayerIsPushedByInputAndKeptOnTheLane() {
		Play("Level001");
		Rigidbody player = Find<Rigidbody>("Player");
		// Each push puts the body at height 5 and expects it back at y 2 with no rotation one
		// frame later; a mouse x below 0 means the button is up.
		Vector3 Push(float x, float z, float vertical = 0, float horizontal = 0, float mouseX = -1, float mouseY = 0) {
			Input.axes["Vertical"] = vertical;
			Input.axes["Horizontal"] = horizontal;
			Input.mouseDown = mouseX >= 0;
			Input.mousePosition = new Vector3(mouseX, mouseY, 0);
			player.velocity = new Vector3(0, 0, 0);
			player.position = new Vector3(x, 5, z);
			Engine.Run(0.02f);
			Assert.Equal((2f, Quaternion.identity), (player.position.y, player.transform.rotation));
			return player.velocity;
		}
		Assert.True(Push(10, 0, vertical: 1).x > 0);
		Assert.True(Push(10, 0, horizontal: 1).z < 0);
		// On the 800x600 screen, a held mouse steers by quadrant: upper right +x, lower right -z,
		// upper left +z, lower left -x.
		Assert.True(Push(10, 0, mouseX: 600, mouseY: 500).x > 0);
		Assert.True(Push(10, 0, mouseX: 600, mouseY: 100).z < 0);
		Assert.True(Push(10, 0, mouseX: 100, mouseY: 500).z > 0);
		Assert.True(Push(10, 0, mouseX: 100, mouseY: 100).x < 0);
		// Near the lane's ends (x -1 and 43) the push points back inward against the input, and
		// off to the sides (z ±8) with no input it pulls towards the middle.
		Assert.True(Push(-1, 0, vertical: -1).x > 0);
		Assert.True(Push(43, 0, vertical: 1).x < 0);
		Assert.True(Push(10, 8).z < 0);
		Assert.True(Push(10, -8).z > 0);
	}

	[Fact]
	public void CountdownStartsAtTheLineAndTheCameraFollows() {
		Play("Level001");
		Assert.False(game.isActive());
		// The countdown ends within 3 s (150 frames), by which time the player has already moved
		// forward.
		Assert.True(Engine.Run(3, () => game.isActive()));
		Assert.True(Where("Player").x > 0);
		Engine.Run(1);
		// One second after the start, the 8 s timer shows 7.00.
		Assert.Equal("7.00", Text("TimerGUI"));
		// The camera sits exactly 3 above the player and up to 1 behind it in x.
		Assert.Equal(Where("Player").y + 3, Where("Main Camera").y);
		Assert.InRange(Where("Main Camera").x, Where("Player").x - 1, Where("Player").x);
	}

	[Fact]
	public void TimeOutEndsThePlayWithNoScore() {
		Play("Level002");
		game.setLevel(2);
		Input.axes["Vertical"] = -1;
		// Holding backwards keeps the player from the end until the timer runs out.
		Assert.True(Engine.Run(10, () => game.timeOut));
		Assert.Equal(("Time Out!", "0.00", 0), (Text("EndText"), Text("TimerGUI"), game.getScore(0, 2)));
		Assert.Contains("Player scored 0", log.ToString());
		Engine.Run(0.5f);
		// After the time-out the player falls below the lane and its particles stop emitting.
		Assert.True(Where("Player").y < 2);
		Assert.Equal(0, Find<ParticleSystem>("Player").emission.rateOverTime.constant);
	}

	[Fact]
	public void PatrollingEnemyPingPongsAlongItsPath() {
		Play("Level001");
		// 48 frames, the first of them before the scene is laid: the enemy then sits at x 30, and
		// one second later at x 10, with y, z and rotation unchanged.
		Engine.Run(0.96f);
		Assert.InRange(Where("Enemy").x, 29.9f, 30.1f);
		Engine.Run(1);
		Assert.InRange(Where("Enemy").x, 9.9f, 10.1f);
		Assert.Equal((2f, -5f), (Where("Enemy").y, Where("Enemy").z));
		Assert.Equal(Quaternion.identity, GameObject.Find("Enemy").transform.rotation);
	}

	[Fact]
	public void ChasingEnemyTurnsToThePlayerAndBustsIt() {
		Play("Level002");
		Engine.Run(0.2f);
		// Within ten frames the chasing enemy is already moving towards negative x.
		Assert.True(Find<Rigidbody>("Enemy").velocity.x < 0);
		Input.axes["Vertical"] = 1;
		Assert.True(Engine.Run(5, () => Shown("EndPanel")));
		Assert.Equal("Busted!", Text("EndText"));
		Engine.Run(0.5f);
		Assert.True(Where("Player").y < 2);
	}

	[Fact]
	public void ActiveBarrierPingPongsBetweenOriginAndTarget() {
		Play("Level001");
		Engine.Run(0.96f);
		// The barrier swings between x 25 and x 15 on the same timing as the enemy.
		Assert.InRange(Where("Barrier").x, 24.9f, 25.1f);
		Engine.Run(1);
		Assert.InRange(Where("Barrier").x, 14.9f, 15.1f);
	}

	[Fact]
	public void ReachingTheEndScoresAndSaves() {
		Play("Level001");
		game.setLevel(1);
		RunToTheEnd();
		int score = game.getScore(0, 1);
		Assert.False(game.isActive());
		Assert.InRange(score, 1, 800);
		Assert.Equal(score.ToString(), Text("ScoreGUI"));
		// Every End-tagged object switches to the active material once the end is reached.
		Assert.All(GameObject.FindGameObjectsWithTag("End"), end => Assert.Equal("EndActive", end.GetComponent<MeshRenderer>().material.name));
		Assert.Contains("Playing clip end", log.ToString());
		Assert.True(Find<PlayerController>("Player").flyingOut);
		Play("Intro");
		Assert.Equal(score, game.getScore(0, 1));
	}

	[Fact]
	public void ScoreIsTimeAndCoinsKeptOnlyWhenHigher() {
		Play("Level001");
		game.setLevel(1);
		Find<PlayerController>("Player").collectedCoins = 2;
		// Three results with 2 coins: only the highest, 570, is kept, and the lower result that
		// follows does not overwrite it.
		foreach (float time in new[] { 3, 5.5f, 4 }) {
			game.setTimer(time);
			game.calculateScore();
		}
		Assert.Equal(570, game.getScore(0, 1));
	}

	[Fact]
	public void FinishedLevelLeadsToTheNextAfterThreeSeconds() {
		Play("Level001");
		game.setLevel(1);
		RunToTheEnd();
		// The next level loads between 2.9 and 3.1 s after the finish, and highestLevel rises only
		// with that load.
		Engine.Run(2.9f);
		Assert.Equal(("Level001", 0), (Scene, game.highestLevel));
		Engine.Run(0.2f);
		Assert.Equal(("Level002", 2, 1), (Scene, game.getLevel(), game.highestLevel));
		Engine.Run(1.6f);
		Find<LevelController>("LevelController").Replay();
		Engine.Run(0.04f);
		Assert.Equal(("Level002", "2.50"), (Scene, Text("TimerGUI")));
		// The enemy is removed so it cannot bust the player before the end; finishing Level002
		// leads back to Intro.
		UnityEngine.Object.Destroy(GameObject.Find("Enemy"));
		RunToTheEnd();
		Engine.Run(3.1f);
		Assert.Equal("Intro", Scene);
	}

	[Fact]
	public void HighestLevelOnlyRises() {
		Play("Intro");
		// Marks the given level of the given world as finished.
		void Finish(int world, int level) {
			game.setWorld(world);
			game.setLevel(level);
			game.setHighestLevel();
		}
		Finish(0, 3);
		Finish(0, 2);
		Assert.Equal((0, 3), (game.highestWorld, game.highestLevel));
		Finish(1, 1);
		// World 1 level 1 outranks world 0 level 9: progress compares the world first, then the
		// level.
		Finish(0, 9);
		Assert.Equal((1, 1), (game.highestWorld, game.highestLevel));
	}

	[Fact]
	public void LeavingTheEndAlsoFinishesTheLevel() {
		Play("Level001");
		PlayerController player = Find<PlayerController>("Player");
		player.timeout = true;   // an entry while timed out is ignored
		player.transform.position = new Vector3(40, 2, 0);
		Engine.Run(0.02f);
		Assert.False(player.flyingOut);
		player.timeout = false;
		// x 40 was entered while timed out and so ignored; moving on to x 50 leaves the end, and
		// that exit finishes the level too.
		player.transform.position = new Vector3(50, 2, 0);
		Engine.Run(0.02f);
		Assert.True(player.flyingOut);
		Engine.Run(3.1f);
		Assert.Equal("Level002", Scene);
	}

	[Fact]
	public void FpsLabelIsDrawnAtTheBottom() {
		Play("Level001");
		Engine.Run(1);
		// GUI.drawn holds the last label drawn; its rectangle must end at the screen's bottom
		// edge, where y plus height equals 600.
		Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", GUI.drawn.text);
		Assert.Equal(Screen.height, GUI.drawn.position.y + GUI.drawn.position.height);
	}

	[Fact]
	public void SnapshotFreezesTheLevelAndWritesTheCapture() {
		Play("Level001");
		// A snapshot object added mid-level stops time, disables the player and deactivates the
		// enemy, and writes Captures/Level001.png into the temp folder.
		new GameObject("Snapshot").AddComponent<SnapshotScript>();
		Engine.Run(0.04f);
		Vector3 frozen = Where("Player");
		Engine.Run(0.1f);
		Assert.Equal((0f, false, false), (Time.timeScale, Find<PlayerController>("Player").enabled, Find<EnemyController>("Enemy").active));
		Assert.Equal(frozen, Where("Player"));
		Assert.True(File.Exists("Captures/Level001.png"));
	}
}
