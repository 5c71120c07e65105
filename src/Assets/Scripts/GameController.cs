/*
 * Single persistent game controller that runs the level countdown, keeps per-level high scores and
 * progress, and saves them to a binary file. Awake keeps the first instance across scene loads and
 * destroys later copies; Start then loads saved data. FixedUpdate counts down while active and, on
 * time out or bust, stops the timer and makes the player fall; only the time-out path scores, and
 * scoring always saves.
 */
using UnityEngine;
using System.IO;

public class GameController : MonoBehaviour {

	/// <summary>
	/// On-disk layout: four ints, two booleans, three grids each written as rows, columns and
	/// row-major values, then a reward count and that many ints; Write and Read must keep this
	/// exact order.
	/// </summary>
	[System.Serializable]
	class PlayerData {
		/// <summary>
		/// Read rejects grid sides above this and reward counts above its square, throwing
		/// InvalidDataException rather than allocating from a corrupt length.
		/// </summary>
		const int MaxLength = 1000;

		public int lastWorldPlayed;
		public int lastLevelPlayed;
		public int highestWorld;
		public int highestLevel;
		public bool trails;
		public bool particles;
		public int[,] levelHighScore = new int[10,10];
		public int[,] availableCoins = new int[10,10];
		public int[,] collectedCoins = new int[10,10];
		public int[] rewardsUnlocked = new int[100];

		public void Write(BinaryWriter writer) {
			writer.Write(lastWorldPlayed);
			writer.Write(lastLevelPlayed);
			writer.Write(highestWorld);
			writer.Write(highestLevel);
			writer.Write(trails);
			writer.Write(particles);
			WriteGrid(writer, levelHighScore);
			WriteGrid(writer, availableCoins);
			WriteGrid(writer, collectedCoins);
			// A null array is written as count 0, so it reads back as an empty array, not null.
			int rewards = rewardsUnlocked == null ? 0 : rewardsUnlocked.Length;
			writer.Write(rewards);
			for (int i = 0; i < rewards; i++) {
				writer.Write(rewardsUnlocked[i]);
			}
		}

		public static PlayerData Read(BinaryReader reader) {
			PlayerData data = new PlayerData();
			data.lastWorldPlayed = reader.ReadInt32();
			data.lastLevelPlayed = reader.ReadInt32();
			data.highestWorld = reader.ReadInt32();
			data.highestLevel = reader.ReadInt32();
			data.trails = reader.ReadBoolean();
			data.particles = reader.ReadBoolean();
			data.levelHighScore = ReadGrid(reader);
			data.availableCoins = ReadGrid(reader);
			data.collectedCoins = ReadGrid(reader);
			int rewards = reader.ReadInt32();
			if (rewards < 0 || rewards > MaxLength * MaxLength) {
				throw new InvalidDataException("Invalid rewards size");
			}
			data.rewardsUnlocked = new int[rewards];
			for (int i = 0; i < rewards; i++) {
				data.rewardsUnlocked[i] = reader.ReadInt32();
			}
			return data;
		}

		static void WriteGrid(BinaryWriter writer, int[,] grid) {
			// A null grid is written as 0 by 0 and reads back as an empty int[0,0].
			int rows = grid == null ? 0 : grid.GetLength(0);
			int columns = grid == null ? 0 : grid.GetLength(1);
			writer.Write(rows);
			writer.Write(columns);
			for (int r = 0; r < rows; r++) {
				for (int c = 0; c < columns; c++) {
					writer.Write(grid[r,c]);
				}
			}
		}

		static int[,] ReadGrid(BinaryReader reader) {
			int rows = reader.ReadInt32();
			int columns = reader.ReadInt32();
			if (rows < 0 || columns < 0 || rows > MaxLength || columns > MaxLength) {
				throw new InvalidDataException("Invalid grid size");
			}
			int[,] grid = new int[rows, columns];
			for (int r = 0; r < rows; r++) {
				for (int c = 0; c < columns; c++) {
					grid[r,c] = reader.ReadInt32();
				}
			}
			return grid;
		}
	}

	private float time;
	private GameObject timeGUI;
	public static GameObject player;
	public static GameController control;
	private bool active;
	public bool timeOut;
	public bool busted;
	public int highestWorld;
	public int highestLevel;
	public int lastWorldPlayed;
	public int lastLevelPlayed;
	public int world;
	public int level;
	public bool returning;
	public int[,] levelHighScore = new int[10,10];
	int [,] availableCoins = new int[10,10];
	int [,] collectedCoins = new int[10,10];
	int [] rewardsUnlocked = new int[100];
	public bool trails = true;
	public bool particles = true;

	// Use this for initialization
	void Start () {
		Debug.Log("Starting gamecontroller");
		levelHighScore.Initialize();
		availableCoins.Initialize();
		collectedCoins.Initialize();
		rewardsUnlocked.Initialize();
		Load();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (active) {
			// Time only drains while the timer is active.
			time -= Time.deltaTime;
		}
		// The timeOut flag makes this branch run once per countdown; time is clamped to 0 so
		// getTime shows 0.00 and the score gets no time part. A bust in the same step waits for
		// the next step.
		if (time < 0 && !timeOut) {
			stopTimer();
			Debug.Log("Time Out " + time.ToString());
			timeOut = true;
			time = 0.0f;
			player = GameObject.FindGameObjectWithTag("Player");
			player.GetComponent<PlayerController>().TimeOut();
			calculateScore();
		} else if (busted) {
			stopTimer();
			Debug.Log("Busted " + time.ToString());
			busted = false;
			time = 0.0f;
			player = GameObject.FindGameObjectWithTag("Player");
			player.GetComponent<PlayerController>().TimeOut();
		}
	}

	/// <summary>
	/// Clears timeOut so a new countdown can expire again; the timer still needs startTimer to run.
	/// </summary>
	public void setTimer (float time) {
		timeOut = false;
		this.time = time;
	}

	public void startTimer () {
		active = true;
	}

	public void stopTimer () {
		active = false;
	}

	public string getTime () {
		return time.ToString("F2");
	}

	public bool isActive () {
		return active;
	}

	public void calculateScore () {
		player = GameObject.FindGameObjectWithTag("Player");
		// Hundredths of remaining time, truncated, plus 10 per coin; e.g. 12.34 s left and 3 coins
		// give 1234 + 30 = 1264.
		int score = (int)(time * 100);
		score += 10 * player.GetComponent<PlayerController>().collectedCoins;
		Debug.Log("Player scored " + score + " at world " + world + " level " + level);
		// Only a positive score that beats the stored one is kept, but the file is saved either
		// way.
		if (score > 0 && getScore(world, level) < score) {
			setScore(world, level, score);
		}
		Save();
	}

	public string getScore () {
		return totalScore().ToString();
	}

	/// <summary>
	/// Sums every cell of the high-score grid, whatever its loaded size.
	/// </summary>
	private int totalScore () {
		int total = 0;
		int maxRow = levelHighScore.GetLength(0), maxColumn = levelHighScore.GetLength(1);
		for (var r=0; r<maxRow; r++) {
			for (var c=0; c<maxColumn; c++) {
				total += levelHighScore[r,c];
			}
		}
		return total;
	}

	public int getLastWorldPlayed () {
		return lastWorldPlayed;
	}

	public int getLastLevelPlayed () {
		return lastLevelPlayed;
	}

	/// <summary>
	/// The first instance survives scene loads and becomes control; any later copy destroys itself
	/// so only one controller remains.
	/// </summary>
	void Awake(){
		if (control == null){
			DontDestroyOnLoad(this.gameObject);
			player = GameObject.FindGameObjectWithTag("Player");
			control = this;
		} else if (control != this){
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Levels are 1-based and stored in column level-1; level 0 or below is ignored, while world is
	/// used directly as the row index and must fit the grid.
	/// </summary>
	public void setScore(int world, int level, int score) {
		if (level > 0){
			levelHighScore[world, level - 1] = score;
		}
	}
	public int getScore(int world, int level) {
		if (level > 0){
			return levelHighScore[world, level - 1];
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Also records the value as last played, which Save persists.
	/// </summary>
	public void setWorld(int newWorld) {
		lastWorldPlayed = newWorld;
		world = newWorld;
	}

	public void setLevel(int newLevel) {
		lastLevelPlayed = newLevel;
		level = newLevel;
	}

	public int getWorld() {
		return world;
	}

	public int getLevel() {
		return level;
	}

	/// <summary>
	/// Compares world first, then level; e.g. from (1,5), playing (2,1) sets (2,1), (1,7) sets
	/// (1,7), and world 0 changes nothing.
	/// </summary>
	public void setHighestLevel() {
		if (highestWorld < world) {
			highestWorld = world;
			highestLevel = level;
		} else if (highestWorld == world && highestLevel < level) {
			highestLevel = level;
		}
	}

	public void Save() {
		Debug.Log("Guardando datos...");
		// File.Create replaces any existing save.
		FileStream file = File.Create(Application.persistentDataPath + "/PlayerData.sav");
		PlayerData data = new PlayerData();
		data.levelHighScore = levelHighScore;
		data.availableCoins = availableCoins;
		data.collectedCoins = collectedCoins;
		data.rewardsUnlocked = rewardsUnlocked;
		data.lastWorldPlayed = lastWorldPlayed;
		data.lastLevelPlayed = lastLevelPlayed;
		data.highestWorld = highestWorld;
		data.highestLevel = highestLevel;
		data.trails = trails;
		data.particles = particles;
		BinaryWriter writer = new BinaryWriter(file);
		data.Write(writer);
		writer.Flush();
		file.Close();
	}

	/// <summary>
	/// With no file the defaults stay; any exception while reading is logged and no field is
	/// assigned, so a partly read file never mixes with current data.
	/// </summary>
	public void Load() {
		Debug.Log("Leyendo datos de " + (Application.persistentDataPath + "/PlayerData.sav"));
		if (File.Exists(Application.persistentDataPath + "/PlayerData.sav")) {
			FileStream file = File.Open(Application.persistentDataPath + "/PlayerData.sav", FileMode.Open);
			PlayerData data = null;
			try {
				data = PlayerData.Read(new BinaryReader(file));
			} catch (System.Exception e) {
				Debug.Log("Datos no validos: " + e.Message);
			}
			file.Close();
			if (data != null) {
				levelHighScore = data.levelHighScore;
				availableCoins = data.availableCoins;
				collectedCoins = data.collectedCoins;
				rewardsUnlocked = data.rewardsUnlocked;
				lastWorldPlayed = data.lastWorldPlayed;
				lastLevelPlayed = data.lastLevelPlayed;
				highestWorld = data.highestWorld;
				highestLevel = data.highestLevel;
				trails = data.trails;
				particles = data.particles;
			}
		}
	}
}
