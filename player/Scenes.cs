// The host's part (what the Unity editor's scene files would hold): builds each scene, under the
// name that Application.LoadLevel uses, from the real classes, wired as the editor would wire
// them. Shapes and sizes are blank placeholders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Maps each scene name to the code that builds it. Engine.Start and a pending
	/// Application.LoadLevel look the name up in this dictionary, so a name that is not registered
	/// here throws KeyNotFoundException there.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes["WelcomeScene"] = Welcome;
		Engine.Scenes["ExperimentsListScene"] = ExperimentsList;
		Engine.Scenes["ExperimentSelectedScene"] = ExperimentSelected;
		Engine.Scenes["ExperimentIntroScene"] = ExperimentIntro;
		Engine.Scenes["SquareExperimentScene"] = SquareExperiment;
	}

	static void Welcome()
	{
		new GameObject("GameManager").AddComponent<GameManager>();
		// AddComponent runs Awake at once, before the fields below are set, so Awake sees them as
		// null. Start runs in the first frame, after all the wiring is done.
		WelcomeSceneManager manager = new GameObject("WelcomeSceneManager").AddComponent<WelcomeSceneManager>();
		manager.txtParticipantCode = new GameObject("ParticipantCode").AddComponent<InputField>();
		manager.lbStatus = Label("Status");
		Button("Start", manager.onStartClick);
	}

	static void ExperimentsList()
	{
		ExperimentsListSceneManager manager = new GameObject("ExperimentsListSceneManager").AddComponent<ExperimentsListSceneManager>();
		manager.lbName = Label("Name");
		manager.canvas = new GameObject("Canvas");
		// The list item is built in the scene and given its Title child, and only then passed to
		// Engine.Prefab, which also takes out its children. Parenting Title after that call would
		// leave Title in the scene, where Engine.Find and the host's printing would still see it.
		GameObject item = new GameObject("ExperimentListItem");
		item.AddComponent<Button>();
		Label("Title").transform.parent = item.transform;
		Engine.Prefab(item);
		manager.experimentListItemPF = item;
	}

	static void ExperimentSelected()
	{
		ExperimentSelectedManager manager = new GameObject("ExperimentSelectedManager").AddComponent<ExperimentSelectedManager>();
		manager.lbParticipant = Label("Participant");
		manager.lbExperiment = Label("Experiment");
		manager.lbTrials = Label("Trials");
		Button("Start", manager.onStartClick);
	}

	static void ExperimentIntro()
	{
		ExperimentIntroManager manager = new GameObject("ExperimentIntroManager").AddComponent<ExperimentIntroManager>();
		manager.lbName = Label("Name");
		manager.lbTrials = Label("Trials");
		manager.lbCountdown = Label("Countdown");
	}

	static void SquareExperiment()
	{
		// The tag is set in the initializer, before AddComponent, so it is already there when
		// Awake runs.
		ExperimentManager manager = new GameObject("GameController") { tag = "GameController" }.AddComponent<ExperimentManager>();
		manager.squareArena = new GameObject("SquareArena");
		manager.triangleArena = new GameObject("TriangleArena");
		manager.rectangleArena = new GameObject("RectangleArena");
		manager.circleArena = new GameObject("CircleArena");
		manager.octagonArena = new GameObject("OctagonArena");
		manager.goalPlatform = new GameObject("GoalPlatform");
		// Engine's trigger check treats this collider as a box the size of the transform's
		// localScale, centred on the object. Here that is 1 by 1 on x and z.
		manager.goalPlatform.AddComponent<Collider>();
		manager.UICanvas = new GameObject("UICanvas");
		// Info sits under UICanvas, so deactivating UICanvas also takes Info out of Engine.Find.
		Label("Info").transform.parent = manager.UICanvas.transform;
		manager.squarePrefab = Prefab("SquareCue");
		manager.rectanglePrefab = Prefab("RectangleCue");
		manager.trianglePrefab = Prefab("TriangleCue");
		manager.circlePrefab = Prefab("CircleCue");
		manager.lightPrefab = Prefab("LightCue");
		manager.lightPrefab.gameObject.AddComponent<Light>();
		GameObject player = new GameObject("Player") { tag = "Player" };
		player.transform.position = new Vector3(0, 1, 0);
		player.AddComponent<CharacterController>();
		player.AddComponent<PlayerController>();
	}

	static Text Label(string name)
	{
		return new GameObject(name).AddComponent<Text>();
	}

	static void Button(string name, UnityAction onClick)
	{
		new GameObject(name).AddComponent<Button>().onClick.AddListener(onClick);
	}

	static Transform Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		Engine.Prefab(prefab);
		return prefab.transform;
	}
}
