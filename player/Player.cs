// The host's part of the program: starts a scene, runs frames in real time, about 30 a second,
// turns each typed line into input and prints what is on screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
	static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
	static string buttons = "";

	/// <summary>Starts in WelcomeScene, or in the scene named, until Application.Quit.</summary>
	public static void Main(string[] args)
	{
		Scenes.Register();
		Engine.Start(args.Length > 0 ? args[0] : "WelcomeScene");
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null) {
				lines.Enqueue(line);
			}
		}) { IsBackground = true }.Start();
		Stopwatch clock = Stopwatch.StartNew();
		while (!Engine.HasQuit) {
			while (lines.TryDequeue(out string line)) {
				Do(line);
			}
			Thread.Sleep(33);
			Engine.Step((float)clock.Elapsed.TotalSeconds);
			clock.Restart();
			Print();
		}
	}

	/// <summary>One typed line: type TEXT, click LABEL, key NAME, walk X Z or look.</summary>
	public static void Do(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		try {
			switch (words[0]) {
			case "type":
				Engine.Find<InputField>()[0].text = rest;
				break;
			case "click":
				Engine.Find<Button>().First(button => Label(button) == rest).onClick.Invoke();
				break;
			case "key":
				Engine.Press(Enum.Parse<KeyCode>(rest));
				break;
			case "walk":
				float[] at = rest.Split(' ').Select(word => float.Parse(word, CultureInfo.InvariantCulture)).ToArray();
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				if (player.GetComponent<CharacterController>().enabled) {
					player.transform.position = new Vector3(at[0], player.transform.position.y, at[1]);
				} else {
					Console.WriteLine("the player can't move now");
				}
				break;
			case "look":
				foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy)) {
					Light light = o.GetComponent<Light>();
					Console.WriteLine(o.name + " at " + o.transform.position + " turned " + o.transform.rotation.eulerAngles
						+ " scaled " + o.transform.localScale + (light != null ? " range " + light.range : ""));
				}
				break;
			default:
				Console.WriteLine("inputs: type TEXT, click LABEL, key NAME, walk X Z, look");
				break;
			}
		} catch (Exception) {
			Console.WriteLine("can't do: " + line);
		}
	}

	/// <summary>A button's label: its Text, else its object's name.</summary>
	public static string Label(Button button)
	{
		Text text = button.gameObject.GetComponentInChildren<Text>();
		return text != null ? text.text : button.gameObject.name;
	}

	/// <summary>Prints each visible Text that is new or changed, and the visible buttons' labels when they change.</summary>
	static void Print()
	{
		foreach (Text text in Engine.Find<Text>()) {
			if (!shown.TryGetValue(text, out string old) || old != text.text) {
				shown[text] = text.text;
				if (text.text != "") {
					Console.WriteLine(text.gameObject.name + ": " + text.text);
				}
			}
		}
		string labels = string.Join(" | ", Engine.Find<Button>().Select(Label));
		if (labels != buttons && labels != "") {
			Console.WriteLine("buttons: " + labels);
		}
		buttons = labels;
	}
}
