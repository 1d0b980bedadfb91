/*
 * Runs a timed, endless sequence of levels. Start shuffles the easy and hard level objects into
 * one sequence stacked 10 units apart going down, randomly flips their enemies and shows the last
 * and best scores. Update counts time up to timer and ends the game when time reaches it. Each Win
 * message takes timeGain off the clock and moves to the next level, and after the last level the
 * sequence is reshuffled. Other scripts drive it through SendMessage: StartGame begins play,
 * EndCameraTransition settles a level change, Back forces a time-out and ReStart rebuilds
 * everything by calling Start again.
 */
using UnityEngine;
using UnityEngine.Audio;


public class GameLogic : MonoBehaviour {
	/// <summary>
	/// Static and read by WinDoor; it becomes true here once time runs out, so door contacts after
	/// the game has ended are ignored.
	/// </summary>
	public static bool win;
	public AudioMixerSnapshot menuSnap;

	
	// serial level number
	public int level;
	/// <summary>
	/// Seconds allowed; time counts up toward it, and each win pulls time back by timeGain.
	/// </summary>
	public float timer = 10.25f;
	public float timeGain = 1.5f;
	public GameObject timeBar;
	public GameObject greenBar;
	public GameObject[] easyLevels;
	public GameObject[] hardLevels;
	public GameObject menu;
	public GameObject tutorialObj;
	public bool tutorial;
	public bool doTutorialForTest = true;
	public GameObject specialbar;

	// effective level array
	public GameObject[] levels;

	GameObject player;
	
	GameObject lastLevel;
	float time;
	bool start;
	bool flipHorVer;
	bool resetFirstLevel;
	int easyIndex;
	int hardIndex;
	int levelDone;
	int levelCount;
	float startGameTime;
	float playedTime;
	float barSize=5.7f;
    // initialization
    void Start () {
		time = 0;
		win = false;
		start = false;
		flipHorVer = false;
		resetFirstLevel = false;
        player = GameObject.Find("Player");
		player.transform.position = new Vector3 (0, 10, 0);
		// set the length of the bar
		barSize =  5.7f*(Screen.width*1.0f/((Screen.height*1.0f)/16f*9f));
		// barSize is 5.7 scaled by screen width over the width of a 9:16 screen of the same
		// height; 1440x1920 gives 1440/1080*5.7 = 7.6, and the bar shifts right by (7.6-5.7)/2 =
		// 0.95.
		timeBar.transform.localPosition = new Vector3(-2.7f+(barSize-5.7f)/2, timeBar.transform.localPosition.y, timeBar.transform.localPosition.z);

		levelCount = easyLevels.Length + hardLevels.Length;
		levelDone = 0;
		easyIndex = 0;
		hardIndex = 0;
		level = 0;
		// Sized to hold every easy and every hard level once; MixLevels fills each slot.
		levels = new GameObject[levelCount];
		MixLevels ();
		RandomFlipLevels ();
		start = false;
		// get score
		if (PlayerPrefs.HasKey ("First")) {
			int score = PlayerPrefs.GetInt("First");
			GameObject.Find("TextLast").GetComponent<TextMesh>().text = ""+score;
		}
		// get recording
		if (PlayerPrefs.HasKey ("Best")) {
			int record = PlayerPrefs.GetInt("Best");
			GameObject.Find("CircleScore").GetComponent<TextMesh>().text = ""+record;
			GameObject.Find("ComparedScore").GetComponent<TextMesh>().text = record+"/50";
		}
		if (PlayerPrefs.HasKey("tutorial")){
			// The tutorial shows unless the stored string matches the one Tutorial writes after
			// its last board.
			tutorial = PlayerPrefs.GetString("tutorial") != "tutorial";
		}else{
			tutorial = true;
		}
	}
	
	/// <summary>
	/// Each level's Enemies child is mirrored on each axis with a chance of one half per axis.
	/// </summary>
	void RandomFlipLevels() {
		for (int i = 0; i < levelCount; ++i) {
			if (Random.Range(0,2) == 0) {
				FlipHorizontal (levels [i].transform);
			}
			if (Random.Range(0,2) == 0) {
				FlipVertical (levels [i].transform);
			}
		}
	}

	void MixLevels() {

		easyIndex = hardIndex = 0;
		RandomizeArray (easyLevels);
		RandomizeArray (hardLevels);

		// While both pools last, slots whose index is a power of two (1, 2, 4, 8, ...) take easy
		// levels; once one pool is used up, the other fills every remaining slot.
		for(int i = 0; i < levelCount; i++) {
			// if there are no hard levels, continue with easy
			if(hardIndex == hardLevels.Length) {
				levels[i] = NextEasyLevel();
			} 
			// if there are no easy levels, continue with hard
			else if(easyIndex == easyLevels.Length) {
				levels[i] = NextHardLevel();
				// put an easy level in the positions that are powers of two
			} else if(Mathf.IsPowerOfTwo(i)) {
				levels[i] = NextEasyLevel();
				// put hard levels in the rest of positions
			} else {
				levels[i] = NextHardLevel();
			}
			
			// if the screen has been swapped recently nothing happens
			if(!resetFirstLevel || i != 1) {
				// Each level goes 10 units below the levels already played, so the first new level
				// sits just under the one just finished. Slot 1 is skipped while a swap made by
				// FirstLastEqual still waits for EndCameraTransition.
				levels[i].transform.position = new Vector3(0,-10*(i+levelDone),0); 
			}
		}
	}

	/// <summary>
	/// Negates the x scale of the Enemies child, so calling it twice restores the level; the local
	/// x offset is -0.15 while mirrored and 0 otherwise.
	/// </summary>
	void FlipHorizontal(Transform levelTransform) {
		Transform enemiesTransform = levelTransform.FindChild("Enemies");
		enemiesTransform.localScale = new Vector3(-enemiesTransform.localScale.x, enemiesTransform.localScale.y, enemiesTransform.localScale.z);
		if(enemiesTransform.localScale.x < 0) {
			enemiesTransform.localPosition = new Vector3(-0.15f, enemiesTransform.localPosition.y, enemiesTransform.localPosition.z);
		} else {
			enemiesTransform.localPosition = new Vector3(0, enemiesTransform.localPosition.y, enemiesTransform.localPosition.z);
		}
	}

	/// <summary>
	/// Same toggle on y, with a local y offset of -0.3 while mirrored.
	/// </summary>
	void FlipVertical(Transform levelTransform) {
		Transform enemiesTransform = levelTransform.FindChild("Enemies");
		enemiesTransform.localScale = new Vector3(enemiesTransform.localScale.x, -enemiesTransform.localScale.y, enemiesTransform.localScale.z);
		if(enemiesTransform.localScale.y < 0) {
			enemiesTransform.localPosition = new Vector3(enemiesTransform.localPosition.x, -0.3f, enemiesTransform.localPosition.z);
		} else {
			enemiesTransform.localPosition = new Vector3(enemiesTransform.localPosition.x, 0f, enemiesTransform.localPosition.z);
		}
	}
	
	GameObject NextHardLevel() {
		// The post-increment hands out each shuffled level once per mix; MixLevels checks the
		// index against the array length before calling.
		return hardLevels[hardIndex++];
	}
	
	GameObject NextEasyLevel() {
		return easyLevels[easyIndex++];
	}
	
	/// <summary>
	/// Keeps a reshuffle from repeating the level just played. The first two slots swap, and the
	/// new first moves to -10*levelDone, right under the finished level. The finished level stays
	/// where it is until EndCameraTransition moves it.
	/// </summary>
	void FirstLastEqual(GameObject actual) {
		// if last level is equal to the first one switch first and second
		if (levels[0] == actual) {
			levels[0] = levels[1];
			levels[1] = actual;
			resetFirstLevel = true;
			levels[0].transform.position = new Vector3(0,-10*levelDone,0);
			Debug.Log("Last level matched with the first one");
		}
	}

	/// <summary>
	/// Reorders the array in place: each pair i, j is swapped when a coin flip comes up zero.
	/// </summary>
	void RandomizeArray(GameObject [] arr) {
		for(int i = 0; i < arr.Length; i++) {
			for(int j = 0; j < arr.Length; j++) {
				if(Random.Range(0,2) == 0) {
					GameObject o = arr[i];
					arr[i] = arr[j];
					arr[j] = o;
				}
			}
		}
	}
	
	// check change levels, check timer
	void Update () {
		if (tutorial) {
			return;
		}
		// Caps the bonus banked from wins: time can drop below zero through timeGain but never
		// below -4.
		time = Mathf.Max (time, -4);
		if (!win && start) {
			time += Time.deltaTime;
			// if you don't answer in time
			if (time >= timer) {
				// Time ran out: the score is saved, the end-game log and menu transition run, and
				// the menu is placed one slot below the last level played.
				win = true;
				Camera.main.GetComponent<AudioSource>().Stop();
				menu.SetActive(true);
				player.SendMessage("TimeUp");
				SaveScore();
				playedTime = Time.time - startGameTime;
				SendMessage("LogEndGame", levelDone);
				menu.transform.position = new Vector3(0,-10*(levelDone+1),0);
				// end game camera/menu transition
				Camera.main.GetComponent<AudioSource>().Stop();
				Camera.main.gameObject.SendMessage("Transition", true);
				Camera.main.transform.GetChild(2).gameObject.SetActive(false);
				Camera.main.transform.GetChild(1).GetComponent<AudioSource>().Play();
				menuSnap.TransitionTo(2f);
				gameObject.SendMessage("Reset");
			}
			// The green bar slides left in proportion to elapsed time: 0 at time 0, -barSize when
			// time reaches timer, and right of 0 while time is negative.
			greenBar.transform.localPosition = new Vector3((barSize)*(-time/timer), -0.007f, 0);
		}
	}

	/// <summary>
	/// Best only ever rises, while First always becomes this run's level count; the labels follow,
	/// then PlayerPrefs is saved.
	/// </summary>
	void SaveScore(){
		// Record = best score ever
		if (PlayerPrefs.HasKey("Best")) {
			if (PlayerPrefs.GetInt("Best") < levelDone) {
				PlayerPrefs.SetInt("Best", levelDone);
				GameObject.Find("CircleScore").GetComponent<TextMesh>().text = ""+levelDone;
				GameObject.Find("ComparedScore").GetComponent<TextMesh>().text = levelDone+"/50";
			}
		}else{
			PlayerPrefs.SetInt("Best", levelDone);
			GameObject.Find("CircleScore").GetComponent<TextMesh>().text = ""+levelDone;
			GameObject.Find("ComparedScore").GetComponent<TextMesh>().text = levelDone+"/50";
		}
		// Score = last score
		PlayerPrefs.SetInt("First", levelDone);
		GameObject.Find("TextLast").GetComponent<TextMesh>().text = ""+levelDone;
		PlayerPrefs.Save ();
	}

	void Win() {
		
		specialbar.SetActive(true);
		specialbar.SendMessage("FadeIn", 0.25f);
		// For example, time 6 becomes 4.5 with the default gain.
		time -= timeGain;

		gameObject.SendMessage("Reset");
		levelDone++;
		lastLevel = levels [level];
		
		// After the last level the order is reshuffled and the flip axis is toggled, so each full
		// pass flips entered levels on the other axis.
		if (level < levelCount-1) {
			level++;
		} else {
			flipHorVer = !flipHorVer;
			MixLevels();
			FirstLastEqual(lastLevel);
			level = 0;
		}

		// The entered level's enemies get one more flip, on top of any earlier flips.
		if (flipHorVer) {
			FlipVertical (levels [level].transform);
		} else {
			FlipHorizontal (levels [level].transform);
		}
		levels[level].SetActive(true);
		GenerateShadows();
	}

	/// <summary>
	/// Re-runs Start on each enemy except PlayerHolder, which makes Obstacole match its scale sign
	/// to the freshly flipped Enemies parent.
	/// </summary>
	void GenerateShadows() {
		Transform levelTransform = levels [level].transform.FindChild ("Enemies");
		for (int i = 0; i < levelTransform.childCount; ++i) {
			if (levelTransform.GetChild(i).name == "PlayerHolder"){continue;}
			levelTransform.GetChild(i).SendMessage("Start");
		}
	}

	void Tutorial() {
		tutorialObj.SetActive (tutorial);
	}

	void EndCameraTransition() {
		if (resetFirstLevel) {
			// Finishes the swap from FirstLastEqual by moving the repeated level into its new
			// slot, two levels below the finished one.
			levels [1].transform.position = new Vector3 (0, -10 * (levelDone+1), 0);
			resetFirstLevel = false;
		}
		if (lastLevel != null) {
			player.SendMessage("ReactiveHolder", lastLevel);
		}
		player.GetComponent<Animator>().SetBool("Win", false);
	}

	void Back() {
		// Setting time to timer makes the next Update take the time-out branch.
		time = timer;
	}

	void StartGame() {
		// Play starts on the first slot; Win activates each later level.
		levels [0].SetActive(true);
		GenerateShadows();
		startGameTime = Time.time;
		player.SendMessage("Go");
		start = true;
		gameObject.SendMessage("LevelEscape");
		player.GetComponent<Animator>().SetBool("Win", false);
	}

	//Restart all
	void ReStart(){
		SendMessage("ShowInterstitialAd", playedTime);
		
		SendMessage("ShowBannerAd");
		
		// The current level's PlayerHolder is re-enabled before the level is hidden, because the
		// player hides the holder it snaps to.
		levels[level].transform.GetChild(0).FindChild("PlayerHolder").gameObject.SetActive(true);
		levels[level].SetActive(false);
		
		Camera.main.SendMessage("Reset", menu);
		gameObject.SendMessage("MenuEscape");
		player.GetComponent<Animator>().SetBool("Win", true);
		// Start resets time, counters and flags, and reshuffles the levels.
		Start();
	}
}
