/*
 * Runs the app's scenes end to end through the engine loop. A static constructor prepares the
 * shared setup once: it starts the API on a free loopback port, adds an empty participant file,
 * sets API_BASE_URL and registers the scenes. Each test starts a scene with Engine.Start, advances
 * it with Engine.Step, acts through Player.Do and checks the shown Text, the scene objects or the
 * saved results file. The helpers chain, so ToArena replays ToIntro, which replays ToList. Tests
 * share engine state and files, which is why parallel runs are disabled.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Assets.Scripts.Model;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scenes, through the scene builders and the engine's loop, with the API stand-in on loopback.</summary>
public class SceneTests
{
	/// <summary>
	/// Both the API and the results check use this folder, so the test reads back what the scenes
	/// posted.
	/// </summary>
	static readonly string Folder = AppContext.BaseDirectory;

	static SceneTests()
	{
		// Binding to port 0 lets the OS pick a free port, which is freed again so the API can bind
		// it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		ExperimentApi.Start(port, Folder);
		// Writing this file needs the participants folder to exist already. It gives the code
		// EMPTY a record with no content, which Welcome_checks_the_code expects to yield the
		// not-found message.
		File.WriteAllText(Path.Combine(Folder, "participants", "EMPTY.json"), "");
		System.Environment.SetEnvironmentVariable("API_BASE_URL", "http://127.0.0.1:" + port + "/api/v1/");
		Scenes.Register();
	}

	static void Run(float seconds)
	{
		// Steps are always 0.5 seconds, so a length that isn't a multiple rounds up: Run(5.5f)
		// takes 11 steps and Run(0.3f) would take one.
		for (float time = 0; time < seconds; time += 0.5f) {
			Engine.Step(0.5f);
		}
	}

	static void Until(Func<bool> done)
	{
		// The sleep lets replies from the HTTP server arrive between frames, for up to 250 polls
		// of about 20 ms each, roughly 5 seconds. The final assert fails the test on timeout.
		for (int i = 0; i < 250 && !done(); i++) {
			Thread.Sleep(20);
			Engine.Step(0.02f);
		}
		Assert.True(done());
	}

	/// <summary>A click loads the next scene at the end of a frame, and its Start runs in the frame after.</summary>
	static void Click(string label)
	{
		Player.Do("click " + label);
		Engine.Step(0.02f);
		Engine.Step(0.02f);
	}

	static bool Shows(string text)
	{
		// The match is on the whole text.
		return Engine.Find<Text>().Any(t => t.text == text);
	}

	static GameObject Named(string name)
	{
		// The list includes inactive objects, since the tests read activeSelf false from them, and
		// First throws when no object has the name.
		return Engine.Objects.First(o => o.name == name);
	}

	static void ToList()
	{
		Engine.Start("WelcomeScene");
		// One step runs the scene's Start before any input.
		Engine.Step(0.02f);
		Player.Do("type P001");
		Player.Do("click Start");
		Until(() => Shows("Ada Walker"));
	}

	static void ToIntro(string experiment)
	{
		ToList();
		Click(experiment);
		Click("Start");
	}

	static void ToArena(string experiment)
	{
		ToIntro(experiment);
		// A 15 second countdown, checked in Intro_counts_down_into_the_arena, plus one frame so
		// the arena's Start runs.
		Run(15);
		Engine.Step(0.02f);
	}

	[Fact]
	public void Welcome_checks_the_code()
	{
		Engine.Start("WelcomeScene");
		Engine.Step(0.02f);
		Player.Do("type NOBODY");
		Player.Do("click Start");
		// The message appears at once, before any frame or reply.
		Assert.True(Shows("Checking..."));
		// An unknown code gives the general error, while the empty record gives the not-found
		// text.
		Until(() => Shows("There was an error getting the information. Please try again."));
		Player.Do("type EMPTY");
		Player.Do("click Start");
		Until(() => Shows("The participant could not be found. Please try another participant code."));
		Player.Do("type P001");
		Player.Do("click Start");
		Until(() => Engine.Find<ExperimentsListSceneManager>().Any());
	}

	[Fact]
	public void List_shows_the_experiments_not_attempted_and_a_click_selects_one()
	{
		ToList();
		Assert.Equal(new[] { "Lights in a circle", "Shapes on the walls" }, Engine.Find<Button>().Select(Player.Label));
		Click("Lights in a circle");
		Assert.Equal("e1", Engine.Find<GameManager>()[0].SelectedExperiment.ID);
		Assert.True(Shows("Participant Name: Ada Walker"));
		Assert.True(Shows("Experiment: Lights in a circle - Medium circle"));
		Assert.True(Shows("Total Trials: 3"));
		Click("Start");
		Assert.True(Shows("Welcome Ada"));
	}

	[Fact]
	public void Intro_counts_down_into_the_arena()
	{
		ToIntro("Shapes on the walls");
		Assert.True(Shows("The experiment consists of 2 total trials"));
		Run(10);
		Assert.True(Shows("The experiment will start in 5 seconds"));
		Assert.False(Cursor.visible);
		Player.Do("key RightControl");
		Engine.Step(0.02f);
		Assert.True(Cursor.visible);
		Run(5.5f);
		Assert.Single(Engine.Find<ExperimentManager>());
	}

	[Fact]
	public void Arena_takes_the_shape_size_platform_and_cues_of_the_experiment()
	{
		ToArena("Shapes on the walls");
		string[] arenas = { "SquareArena", "TriangleArena", "RectangleArena", "CircleArena", "OctagonArena" };
		// Only one arena of the five stays active.
		Assert.Equal(new[] { "SquareArena" }, arenas.Where(name => Named(name).activeSelf));
		Assert.Equal(new Vector3(6, 1, 6), Named("SquareArena").transform.localScale);
		// For this experiment the goal platform starts hidden below the floor. In the visible
		// trial of the next test it sits at PLATFORM_VISIBLE_TRIAL_Y instead.
		Assert.Equal(new Vector3(-12, GlobalConfig.PLATFORM_HIDDEN_Y, 12), Named("GoalPlatform").transform.position);
		Assert.Equal(new Vector3(0, 1, 0), Named("Player").transform.position);
		Assert.Equal(new[] {
			("SquareCue", new Vector3(0, 17, 28), Vector3.zero, new Vector3(14, 14, 1)),
			("RectangleCue", new Vector3(28, 17, 6), new Vector3(0, 90, 0), new Vector3(7, 3.5f, 1)),
			("CircleCue", new Vector3(-28, 17, -9), new Vector3(0, 90, 0), new Vector3(10.5f, 10.5f, 1)),
			("TriangleCue", new Vector3(12, 17, -28), Vector3.zero, new Vector3(7, 7, 1)) },
			Engine.Objects.Where(o => o.name.EndsWith("Cue")).Select(o => (o.name, o.transform.position, o.transform.rotation.eulerAngles, o.transform.localScale)));
	}

	[Fact]
	public void Trials_track_the_path_and_post_the_results()
	{
		ToArena("Lights in a circle");
		Assert.Equal(new[] { 50f, 20f }, Engine.Find<Light>().Select(light => light.range));
		Assert.True(Shows(GlobalConfig.TXT_PRE_TRIAL_VISIBLE));
		Assert.Equal(GlobalConfig.PLATFORM_VISIBLE_TRIAL_Y, Named("GoalPlatform").transform.position.y);
		Run(10);
		Assert.False(Named("UICanvas").activeSelf);
		// The path from (0,0) to (5,0) to (5,5) is 5 + 5 = 10, which is path_length. Duration is 1
		// + 1 + 0.02 = 2.02 seconds. The final jump onto the goal adds no point.
		Player.Do("walk 5 0");
		Run(1);
		Player.Do("walk 5 5");
		Run(1);
		Player.Do("walk 13.5 -9");
		Engine.Step(0.02f);
		Assert.True(Shows(GlobalConfig.TXT_GOAL_REACHED));
		Run(10);
		Assert.True(Shows(string.Format(GlobalConfig.TXT_REST, 5)));
		Run(5);
		Assert.True(Shows(string.Format(GlobalConfig.TXT_PRE_TRIAL, 2, 20)));
		// The player stands still, so trial 2 times out and records goal_found false.
		Run(30);
		Assert.True(Shows("Trial ended"));
		Run(15);
		Assert.True(Shows(string.Format(GlobalConfig.TXT_PRE_TRIAL_RETENTION, 3, 20)));
		Assert.False(Named("GoalPlatform").activeSelf);
		Run(10);
		// In the retention trial the platform is inactive, so walking to the same spot finds
		// nothing.
		Player.Do("walk 13.5 -9");
		Run(20);
		Assert.True(Shows("Trial ended"));
		Run(10);
		Assert.True(Shows(GlobalConfig.TXT_EXP_ENDED));
		Run(15);
		// After the last trial the app goes back to the welcome scene.
		Until(() => Engine.Find<WelcomeSceneManager>().Any());

		JsonElement root = JsonDocument.Parse(File.ReadAllText(Path.Combine(Folder, "results", "e1.json"))).RootElement;
		Assert.Equal(("P001", 45), (root.GetProperty("participant_id").GetString(), root.GetProperty("coordinates_bound").GetInt32()));
		JsonElement[] results = root.GetProperty("results").EnumerateArray().ToArray();
		Assert.Equal(new[] { true, false, false }, results.Select(r => r.GetProperty("goal_found").GetBoolean()));
		Assert.EndsWith("[5,0,1],[5,5,1]]", JsonSerializer.Serialize(results[0].GetProperty("points")));
		Assert.Equal(10f, results[0].GetProperty("path_length").GetSingle());
		Assert.Equal(2.02f, results[0].GetProperty("duration").GetSingle(), 3);
	}

	[Theory]
	[InlineData("WelcomeScene", "")]
	[InlineData("ExperimentsListScene", "Hola Mundo")]
	[InlineData("ExperimentSelectedScene", "Participant Name: John Snow")]
	[InlineData("ExperimentIntroScene", "Welcome John")]
	[InlineData("SquareExperimentScene", GlobalConfig.TXT_PRE_TRIAL_VISIBLE)]
	public void A_scene_on_its_own_runs_on_its_sample_data_and_Escape_quits(string scene, string sample)
	{
		// Started alone, each scene shows text from its own sample data. An empty sample only
		// needs some Text with no text.
		Engine.Start(scene);
		Engine.Step(0.02f);
		Assert.True(Shows(sample));
		Player.Do("key Escape");
		Assert.False(Engine.HasQuit);
		// Escape takes effect only in the next frame.
		Engine.Step(0.02f);
		Assert.True(Engine.HasQuit);
	}
}
