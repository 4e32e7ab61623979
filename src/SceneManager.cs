/*
 * Runs one level from start to finish: on Start it resets the game manager's per-level counters,
 * finds the cameras, audio manager and shield, then either shows the tutorial graphic and waits
 * for a look trigger or starts the level at once. Starting plays music, powers the shield, counts
 * an attempt and begins spawning after a delay. The level ends through ShowEndOfLevel, which
 * scores by remaining shield, or through ShowDeathMessage, which stops spawning. Both end paths
 * load a message scene additively and log analytics. The class name hides Unity's own
 * SceneManager, so scene calls use the full namespace.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SceneManager : MonoBehaviour , IVisionTriggerEffect{

	public int levelNumber;
	public bool hasTutorialScreen;
	
	private float fogEntranceStartTime;
	public float startDelay = 1f;
	private float endDelay = 5f;
	public float fogEntranceSpeed = 1f;

	public SpawnGroupManager spawnManager;
	public CanvasEventCameraController playerCameras;
	public GameObject tutorialGraphic;
	public LevelAudioManager audioManager;
	
	
	AudioSource source;

	List<GameObject> currentSpawnedObjectList = new List<GameObject>();

	int currentWave;

	ShieldSpherePulse shield;

	void Start () {
		// Update the game manager
		tutorialGraphic.SetActive(false);
		// These counters are reset here so values from a previous level never carry over.
		GameManager.instance.PlayerIsAlive = true;
		GameManager.instance.ItemsSpawned = 0;
		GameManager.instance.ItemsDestroyed = 0;

		if (playerCameras == null)
			playerCameras = GameObject.Find ("PlayerCameras").GetComponent<CanvasEventCameraController>();

		if (audioManager == null)
			audioManager = GameObject.Find ("AudioManager").GetComponent<LevelAudioManager>();

		// Needs playerCameras to be resolved first, so this lookup must stay after the fallback
		// Find above.
		shield = playerCameras.shieldSphere.GetComponent<ShieldSpherePulse>();
	
		// Setup the audio code
		if(GetComponent<AudioSource>() == null) {
			source = gameObject.AddComponent<AudioSource>();
		} else {
			source = GetComponent<AudioSource>();
		}

		// Check for a tutorial screen, otherwise begin the level after a delay
		if (hasTutorialScreen) {
			ShowTutorialScreen();
		} else {
			StartLevel();
		}

	}

	void StartLevel(){
		StartCoroutine(StartLevelDelay());		
		audioManager.StartMainMusic();
		shield.PowerUp();
		// Attempts grow on every start and are only reset on a completed level, so repeated deaths
		// pile up into the count sent to analytics.
		GameManager.instance.ConsecutiveLevelAttempts++;
	}
	
	IEnumerator StartLevelDelay () {
		// With the default of 1, spawning begins one second after StartLevel.
		yield return new WaitForSeconds (startDelay);
		spawnManager.BeginSpawn();
	}

	IEnumerator DeathDelay () {
		yield return new WaitForSeconds (1f);
		// Additive loading keeps the level scene loaded underneath the death message.
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("_DeathMessageScene", LoadSceneMode.Additive);	
	}

	public void ShowEndOfLevel() {
		audioManager.PlayEndAudio();
		int newLevelScore = 0;
		// Thresholds are checked from highest to lowest, so the first one met wins; a capacity
		// below the low threshold scores 0.
		int fullShieldsRemaining = shield.shieldCapacity;

		if (fullShieldsRemaining >= shield.shieldInitialCapacity) {
			newLevelScore = 3;
		}
		else if (fullShieldsRemaining >= shield.shieldMediumThreshold) {
			newLevelScore = 2;
		}
		else if (fullShieldsRemaining >= shield.shieldLowThreshold) {
			newLevelScore = 1;
		}
		else {
			newLevelScore = 0;
		}

		// LastLevelScore keeps this run's own score before it may be raised to the stored best
		// below.
		GameManager.instance.LastLevelScore = newLevelScore;

		// If the stored score is 3 and this run scored 2, newLevelScore becomes 3, and that best
		// value is what gets saved and sent to analytics.
		if (GameManager.instance.LevelScores[Application.loadedLevel] >= newLevelScore) {
			newLevelScore = GameManager.instance.LevelScores[Application.loadedLevel];
		}

		GameManager.instance.LevelScores[Application.loadedLevel] = newLevelScore; // Reads the level score and replaces it if it is less than the score of this level completion
		GameManager.instance.SaveSettings();

		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("_EndOfLevelMessageScene", LoadSceneMode.Additive);

		shield.DisableGUIComponents();
		spawnManager.ShrinkEnemies();

		Analytics.CustomEvent("levelComplete", new Dictionary<string, object> {
			{ "levelNumber", UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex },
			{ "score", newLevelScore },
			{ "attempts", GameManager.instance.ConsecutiveLevelAttempts }
		});

		// Cleared only after the analytics event has read the attempt count.
		GameManager.instance.ConsecutiveLevelAttempts = 0;
	}

	public void ShowTutorialScreen() {
		tutorialGraphic.SetActive(true);
	}

	public void ShowDeathMessage() {
		GameManager.instance.PlayerIsAlive = false;

		playerCameras.activeEventCamera.GetComponent<PlayerLookBehavior>().KillPlayer();
		spawnManager.KillSpawning();
		spawnManager.ShrinkEnemies();
		shield.DisableGUIComponents();
		audioManager.PlayDeathSound();
		StartCoroutine(DeathDelay());

		// Wave progress is read after spawning is stopped and is sent as the progress value on
		// death.
		float currentProgress = spawnManager.GetCurrentWaveProgress();
		Analytics.CustomEvent("playerDeath", new Dictionary<string, object> {
			{ "levelNumber", UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex },
			{ "progress", currentProgress },
			{ "attempts", GameManager.instance.ConsecutiveLevelAttempts }
		});
	}

	public void OnLookTrigger() { 
		// Acts only while the tutorial is visible, so later looks cannot start the level a second
		// time.
		if (tutorialGraphic.activeInHierarchy)
			HideTutorialScreen();
	}

	void HideTutorialScreen() {
		tutorialGraphic.SetActive(false);
		// This is the deferred start used when the level opened with a tutorial screen.
		StartLevel();
		audioManager.PlayStartButtonSound();
	}
}
