/*
 * Runs one experiment in the arena scene. It selects and scales the arena, places the goal
 * platform and cues, then steps through trials as a timer-driven state machine. Start reads the
 * selection from the GameManager that persists across scenes. Update counts currentTimer down, and
 * at zero it moves PRE_TRIAL to TRIAL and TRIAL to TRIAL_TIMES_UP. TRIAL_TIMES_UP and GOAL_FOUND
 * go to REST or EXP_ENDED, REST returns to PRE_TRIAL, and EXP_ENDED posts the results. Position
 * samples taken during each trial are packed into per-trial results.
 */
using UnityEngine;
using Assets.Scripts.Model;
using System.Collections.Generic;
using System;
using HTTP;
using Assets.Scripts.Utils;
using UnityEngine.UI;

public class ExperimentManager : MonoBehaviour {

	public GameObject squareArena;
	public GameObject triangleArena;
	public GameObject rectangleArena;
	public GameObject circleArena;
	public GameObject octagonArena;

	public GameObject goalPlatform;
	public GameObject UICanvas;

	Text infoText;

	/// <summary>
	/// Arena transform scales per size; y stays 1 and only x and z grow.
	/// </summary>
	private Vector3 arenaSmallScale = new Vector3(GlobalConfig.SMALL_SCALE, 1.0f, GlobalConfig.SMALL_SCALE);
	private Vector3 arenaMediumScale = new Vector3(GlobalConfig.MEDIUM_SCALE, 1.0f, GlobalConfig.MEDIUM_SCALE);
	private Vector3 arenaLargeScale = new Vector3(GlobalConfig.LARGE_SCALE, 1.0f, GlobalConfig.LARGE_SCALE);

	/// <summary>
	/// Countdown in seconds for the current state; StartPreTrial overwrites this initial value in
	/// Start, before the first Update.
	/// </summary>
	private float currentTimer = 10.0f;

	//Cues objects
	public Transform squarePrefab;
	public Transform rectanglePrefab;
	public Transform trianglePrefab;
	public Transform circlePrefab;
	public Transform lightPrefab;

	//Variables initialized from last scene
	private GameManager manager;
	private GameObject player;
	/// <summary>
	/// Samples of the current trial. SetStartingPosition adds a first entry before every TRIAL,
	/// which Update relies on when it reads the last entry.
	/// </summary>
	private List<UserTracking> userTracking;
	private List<TrialResults> trialResults;
	private TrialResults currentTrialResults;

	private CharacterController characterController;

	private GameObject arena;

	//Experiment Data
	private Experiment experiment;
	private Participant participant;
	private ArenaType arenaType;
	private ArenaBounds arenaBounds;

	/// <summary>
	/// Both grow every frame. The first throttles tracking; the second is reset at each trial start
	/// and saved as that trial's duration.
	/// </summary>
	float currentTrackingDelta = 0f;
	float currentTrialDuration = 0f;

	EXP_STATUS currentStatus;
	int currentTrial;

	// Use this for initialization
	void Start()
	{

		//Get reference to the game manager created on the first scene and get Player Object
		manager = FindObjectOfType<GameManager>(); 
		player = GameObject.FindGameObjectWithTag("Player");
		userTracking = new List<UserTracking>();
		trialResults = new List<TrialResults>();
		currentTrialResults = new TrialResults();

		characterController = player.GetComponent<CharacterController>();

		infoText = UICanvas.GetComponentInChildren<Text>();

		// With no GameManager, a fixed participant is built here, along with a medium circle
		// experiment that has three trials and two light cues.
		if (manager != null) {
			experiment = manager.SelectedExperiment;
			participant = manager.SelectedParticipant;
		} else {
			participant = new Participant();
			participant.FirstName = "John";
			participant.LastName = "Snow";
			participant.ID = "1234";

			experiment = new Experiment();
			experiment.Name = "Experiment A";
			experiment.ID = "5746d15e50fcdc7a5a098033";
			experiment.TotalTrials = 10;

			Assets.Scripts.Model.Environment env = new Assets.Scripts.Model.Environment();
			env.Name = "My Environment";
			env.ArenaType = ArenaType.CIRCLE;
			env.Size = Size.MEDIUM;
			env.Platform = new PlaneLocation { X = 0.185f, Z = -0.185f };
			experiment.Environment = env;

			//Add trials
			experiment.Trials = new List<Trial>();
			experiment.Trials.Add (new Trial { Duration = 30, Rest = 10 , isRetention = false, isVisible = true, StartLocation = new PlaneLocation { X = 0, Z = 0 } });
			experiment.Trials.Add (new Trial { Duration = 30, Rest = 5 , isRetention = false, StartLocation = new PlaneLocation { X = 0, Z = 0 } });
			experiment.Trials.Add (new Trial { Duration = 60, Rest = 20 , isRetention = false, isVisible=true, StartLocation = new PlaneLocation { X = 0, Z = 0 } });

			experiment.Cues = new List<Cue>();
			experiment.Cues.Add (new Cue { Size = "L", Type = "L", X = 0, Y = 1.0f, Intensity = 100 });
			experiment.Cues.Add (new Cue { Size = "L", Type = "L", X = -0.671933770f, Y = 0.59875286f, Intensity = 20 });
		}	

		// The order matters: ScaleArena needs the arena chosen by EnableArena, and PlacePlatform
		// and GenerateCues both need the ArenaBounds that ScaleArena creates.
		EnableArena ();
		ScaleArena ();
		PlacePlatform ();
		GenerateCues ();

		// Starts at -1 so that the first StartPreTrial moves it to index 0.
		currentTrial = -1;

		StartPreTrial ();
	}
	

	/// <summary>
	/// Creates one object per cue at the wall location from ArenaBounds, at height CUES_LOCATION_Y.
	/// </summary>
	private void GenerateCues()
	{

		foreach (Cue cue in experiment.Cues) {
			
			PlaneLocation location = arenaBounds.GetCueLocation (cue.X, cue.Y);
			
			// The square prefab covers S and any unknown type.
			Transform prefab = squarePrefab;
			switch (cue.Type) {
			case "R":
				prefab = rectanglePrefab;
				break;
			case "C":
				prefab = circlePrefab;
				break;
			case "T":
				prefab = trianglePrefab;
				break;
			case "L":
				prefab = lightPrefab;
				break;
			default:
				break;
			}
			
			Quaternion rotation = Quaternion.identity;
			// Lights keep identity rotation. Square and rectangle cues whose x falls in the
			// 0.845–0.955 band turn 90°. Triangle cues off the y border turn 115° at negative x
			// and 65° otherwise. Cues in round arenas face the origin.
			if (cue.Type != "L") {
				if ((arenaType == ArenaType.SQUARE || arenaType == ArenaType.RECTANGLE) && arenaBounds.IsBorder (cue.X)) {
					//Top/bottom wall
					rotation = Quaternion.Euler(0, 90, 0);
				} else if (arenaType == ArenaType.TRIANGLE && !(arenaBounds.IsBorder (cue.Y))) {
					rotation = Quaternion.Euler(0, cue.X < 0 ? 115 : 65  , 0);
				} else if (arenaType == ArenaType.CIRCLE || arenaType == ArenaType.OCTAGON) {
					Vector3 direction = (Vector3.zero - new Vector3(location.X, 0 , location.Z)).normalized;
					rotation = Quaternion.LookRotation (direction);
				}
			}
			Transform instance = (Transform)Instantiate(prefab, new Vector3(location.X, GlobalConfig.CUES_LOCATION_Y, location.Z), rotation);
			if (cue.Type == "L") {
				Light l = instance.GetComponent<Light>();
				// This is integer division: intensity 100 gives range 50, and 25 gives 12.
				l.range = cue.Intensity / 2;
				Debug.Log("LIGHT RANGE: " + l.range);
			}
			instance.localScale = cue.GetCueScale();
		}
	}

	/// <summary>
	/// Moves the player to the trial's scaled start, keeping its height, and records that point as
	/// the trial's first sample. In a medium circle (CanvasSize 45), the start (0.2, -0.1) becomes
	/// (9, -4.5).
	/// </summary>
	void SetStartingPosition()
	{
		Debug.Log ("starting position");
		Debug.Log ("X: " + experiment.Trials [currentTrial].StartLocation.X);
		Debug.Log ("Z: " + experiment.Trials [currentTrial].StartLocation.Z);
		float x = arenaBounds.GetCanvasX (experiment.Trials [currentTrial].StartLocation.X);
		float z = arenaBounds.GetCanvasZ (experiment.Trials [currentTrial].StartLocation.Z);
		Debug.Log ("Canvas X: " + x);
		Debug.Log ("Canvas Z: " + z);
		player.transform.position = new Vector3 (x, player.transform.position.y, z);
		userTracking.Add(new UserTracking (player.transform.position.x, player.transform.position.z));
	}

	//Places the goal platform on its location and this is static until the next trial
	void PlacePlatform()
	{
		// In a medium circle, (0.185, -0.185) becomes (8.325, -0.49, -8.325).
		float x = arenaBounds.GetCanvasX (experiment.Environment.Platform.X);
		float z = arenaBounds.GetCanvasZ (experiment.Environment.Platform.Z);
		goalPlatform.transform.position = new Vector3 (x, GlobalConfig.PLATFORM_VISIBLE_Y, z);
	}

	/// <summary>
	/// This method and the next two keep x and z and only move the platform to one of the
	/// GlobalConfig heights.
	/// </summary>
	public void ShowGoalPlatform()
	{
		goalPlatform.transform.position = new Vector3 (goalPlatform.transform.position.x, GlobalConfig.PLATFORM_VISIBLE_Y, goalPlatform.transform.position.z);
	}

	public void ShowGoalPlatformForVisibleTrial(){
		goalPlatform.transform.position = new Vector3 (goalPlatform.transform.position.x, GlobalConfig.PLATFORM_VISIBLE_TRIAL_Y, goalPlatform.transform.position.z);
	}

	public void HideGoalPlatform()
	{
		goalPlatform.transform.position = new Vector3 (goalPlatform.transform.position.x, GlobalConfig.PLATFORM_HIDDEN_Y, goalPlatform.transform.position.z);
	}

	void ScaleArena()
	{

		Vector3 arenaScale = arenaSmallScale;
		if (experiment.Environment.Size == Size.MEDIUM) {
			arenaScale = arenaMediumScale;
		} else if (experiment.Environment.Size == Size.LARGE) {
			arenaScale = arenaLargeScale;
		}
		// Reads the arena set by EnableArena, so EnableArena must run first.
		arena.transform.localScale = arenaScale;

		// Every later normalized-to-world conversion in this class goes through this object.
		arenaBounds = ArenaBounds.GetArenaBounds (experiment.Environment.ArenaType, experiment.Environment.Size);
	}

	void EnableArena()
	{
		// All five arenas are turned off first so only the selected shape stays active.
		squareArena.SetActive(false);
		rectangleArena.SetActive (false);
		triangleArena.SetActive (false);
		circleArena.SetActive (false);
		octagonArena.SetActive (false);

		switch (experiment.Environment.ArenaType) {
		case ArenaType.RECTANGLE:
			arena = rectangleArena;
			break;
		case ArenaType.CIRCLE:
			arena = circleArena;
			break;
		case ArenaType.TRIANGLE :
			arena = triangleArena;
			break;
		case ArenaType.SQUARE :
			arena = squareArena;
			break;
		case ArenaType.OCTAGON:
			arena = octagonArena;
			break;
		default :
			break;
		}

		// Stored for the rotation choice in GenerateCues.
		arenaType = experiment.Environment.ArenaType;
		arena.SetActive(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}


		// Both counters run in every state, but sampling only happens in TRIAL, at most once per
		// 0.25 s.
		currentTrackingDelta += Time.deltaTime;
		currentTrialDuration += Time.deltaTime;
		//Save Tracking only if user moving
		if (currentStatus == EXP_STATUS.TRIAL && (currentTrackingDelta > GlobalConfig.USER_TRACKING_DELTA))
		{ 
			currentTrackingDelta = 0;
			UserTracking lastTracking = userTracking [userTracking.Count - 1];
			// A position close to the last sample increases that sample's repeat count instead of
			// adding a new entry.
			if (lastTracking.isSimilar (player.transform.position.x, player.transform.position.z)) {
				userTracking [userTracking.Count - 1].Repeat ();
			} else {
				userTracking.Add (new UserTracking (player.transform.position.x, player.transform.position.z));
			}
		}

		// Clamping to exactly 0 lets the equality test below fire. Each handler sets a new timer,
		// so the test fires once per state unless that timer is itself 0.
		currentTimer = currentTimer - Time.deltaTime;
		if (currentTimer <= 0.0f) {
			currentTimer = 0.0f;
		}

		if (currentTimer == 0.0f) {
			switch (currentStatus) {
			case EXP_STATUS.PRE_TRIAL :
				StartNextTrial ();
				break;
			case EXP_STATUS.TRIAL :
				OnTrialTimesUp ();
				break;
			case EXP_STATUS.TRIAL_TIMES_UP :
				StartRestTime ();
				break;
			case EXP_STATUS.GOAL_FOUND :
				StartRestTime ();
				break;
			case EXP_STATUS.REST :
				OnRestTimeEnded ();
				break;
			case EXP_STATUS.EXP_ENDED:
				EndExperiment ();
				break;
			default :
				break;
			}
		} else {
			switch (currentStatus) {
				case EXP_STATUS.REST :
					// The countdown text shows truncated whole seconds: 4.7 displays as 4.
					SetRestText ((int)currentTimer);
					break;
				default :
					break;
			}
		}
	}

	void EndExperiment()
	{
		// Setting NONE first stops the zero timer from calling this method again on every frame
		// while the request runs.
		currentStatus = EXP_STATUS.NONE;
		//Save Experiment

		String json = NavWellJSONParser.Instance ().GetResultsJSON (participant.ID, trialResults, (int)arenaBounds.CanvasSize);
	
		// Posts all trial results as JSON, with CanvasSize truncated to an int, to the save
		// endpoint for this experiment's ID.
		Request request = new Request("post", APIManager.Instance ().EndpointSaveResults(experiment.ID));
		request.AddHeader("Content-Type", "application/json");
		request.Text = json;
		// The callback logs the outcome and loads WelcomeScene whether or not the save returned
		// 200.
		request.Send((req) => {

			if(request.response.status != 200)
			{
				Debug.Log ("----------------------------------------------------- != 200 request");
				Debug.Log (request.response.Text);
			}
			else if(string.IsNullOrEmpty(request.response.Text))
			{
				Debug.Log ("----------------------------------------------------- Empty response");
			}
			else
			{
				Debug.Log ("-----------------------------------------------------  200 request");
				Debug.Log (request.response.Text);
			}

			Application.LoadLevel("WelcomeScene");
		});

	}

	void StartRestTime()
	{

		// After the last trial there is no rest; the end screen is shown instead. Otherwise
		// movement is locked and the timer runs for the finished trial's Rest seconds.
		if (currentTrial == experiment.Trials.Count - 1) {
			OnExperimentEnded ();
		} else {
			currentStatus = EXP_STATUS.REST;
			currentTimer = experiment.Trials [currentTrial].Rest;
			UICanvas.SetActive (true);
			characterController.enabled = false;
			SetRestText ((int)currentTimer);
		}
	}

	void OnTrialTimesUp()
	{
		UICanvas.SetActive (true);
		infoText.text = "Trial ended";
		characterController.enabled = false;
		currentStatus = EXP_STATUS.TRIAL_TIMES_UP;
		currentTimer = GlobalConfig.TRIAL_TIMES_UP_INSTRUCTIONS_TIME;
		// Records the trial as not found, with the samples gathered since its start.
		SaveTrialResults (false);
	}

	void StartNextTrial()
	{
		currentStatus = EXP_STATUS.TRIAL;
		currentTimer = experiment.Trials[currentTrial].Duration;
		// Duration restarts here, so saved durations leave out the pre-trial instruction time.
		currentTrialDuration = 0;
		UICanvas.SetActive (false);
		// Movement is enabled only while a trial runs; every other state disables the controller.
		characterController.enabled = true;
	}

	void OnRestTimeEnded()
	{
		StartPreTrial ();
	}

	void OnExperimentEnded()
	{
		UICanvas.SetActive (true);
		currentStatus = EXP_STATUS.EXP_ENDED;
		// Update calls EndExperiment once this 15-second timer runs out.
		currentTimer = GlobalConfig.EXPERIMENT_ENDED_INFO;
		infoText.text = GlobalConfig.TXT_EXP_ENDED;
	}

	void StartPreTrial()
	{
		// Called from Start and after each rest. It never runs past the last trial, because
		// StartRestTime ends the run first.
		currentTrial++;
		currentStatus = EXP_STATUS.PRE_TRIAL;
		currentTimer = GlobalConfig.TRIAL_INSTRUCTIONS_TIME;
		SetStartingPosition ();

		// Visible trials raise the platform to -0.2, and the others sink it to -0.51.
		if (experiment.Trials [currentTrial].isVisible) {
			ShowGoalPlatformForVisibleTrial ();
		}
		else {
			HideGoalPlatform ();
		}
	
		SetPreTrialText (currentTrial,
			experiment.Trials [currentTrial].Duration,
			experiment.Trials [currentTrial].isRetention,
			experiment.Trials [currentTrial].isVisible);
		UICanvas.SetActive (true);
		characterController.enabled = false;
		// Retention trials deactivate the platform object entirely.
		goalPlatform.SetActive (!experiment.Trials [currentTrial].isRetention);
	}

	/// <summary>
	/// A public entry for callers outside this class. It locks movement, raises the platform to
	/// -0.49 and saves a found result; Update then moves GOAL_FOUND on to rest.
	/// </summary>
	public void OnGoalReached()
	{
		UICanvas.SetActive (true);
		characterController.enabled = false;
		currentTimer = GlobalConfig.GOAL_FOUND_INSTRUCTIONS_TIME;
		SetOnGoalReachedText ((int)currentTimer);
		currentStatus = EXP_STATUS.GOAL_FOUND;
		ShowGoalPlatform ();
		SaveTrialResults (true);
	}

	void SaveTrialResults(bool goalFound)
	{
		currentTrialResults.Duration = currentTrialDuration;
		currentTrialResults.GoalFound = goalFound;
		currentTrialResults.PathLength = 100;
		// The live sample list is handed over and replaced, so later tracking does not alter
		// stored results; the next StartPreTrial adds a fresh first sample.
		currentTrialResults.Points = userTracking;
		trialResults.Add (currentTrialResults);
		currentTrialResults = new TrialResults ();
		userTracking = new List<UserTracking>();
	}

	void SetOnGoalReachedText(int seconds)
	{
		infoText.text = String.Format (GlobalConfig.TXT_GOAL_REACHED);
	}

	void SetRestText(int seconds)
	{
		infoText.text = String.Format (GlobalConfig.TXT_REST, seconds);
	}

	/// <summary>
	/// Trial numbers are shown 1-based, and retention text takes precedence over visible text. The
	/// visible message has no placeholders, so String.Format ignores its extra arguments.
	/// </summary>
	void SetPreTrialText(int trialNumber, int duration, bool isRetention, bool isVisible)
	{
		if (isRetention) {
			infoText.text = String.Format (GlobalConfig.TXT_PRE_TRIAL_RETENTION, trialNumber + 1, duration);
		} else if (isVisible) {
			infoText.text = String.Format (GlobalConfig.TXT_PRE_TRIAL_VISIBLE, trialNumber + 1, duration);
		} else {
			infoText.text = String.Format (GlobalConfig.TXT_PRE_TRIAL, trialNumber + 1, duration);
		}
	}
}
