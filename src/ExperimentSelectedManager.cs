/*
 * Shows a summary of the selected participant and experiment with VR turned off. It loads
 * ExperimentIntroScene when start is pressed. The selection comes from the persistent GameManager.
 */
using UnityEngine;
using Assets.Scripts.Model;
using System;
using UnityEngine.UI;
using UnityEngine.VR;

public class ExperimentSelectedManager : MonoBehaviour {

	GameManager manager;
	public Text lbParticipant;
	public Text lbExperiment;
	public Text lbTrials;

	// Use this for initialization
	void Start () {
		VRSettings.enabled = false;
		//Get reference to the game manager created on the first scene and get Player Object
		manager = FindObjectOfType<GameManager>();   

		Participant participant;
		Experiment experiment;
		// When there is no GameManager or no selected experiment, a fixed participant and a
		// square-arena experiment are shown instead. The participant is replaced as well in that
		// case.
		if (manager != null && manager.SelectedExperiment != null) {
			Debug.Log ("SELECTED ENV: " + manager.SelectedExperiment.Name);
			experiment = manager.SelectedExperiment;
			participant = manager.SelectedParticipant;
		} else {
			participant = new Participant();
			participant.FirstName = "John";
			participant.LastName = "Snow";

			experiment = new Experiment();
			experiment.Name = "Experiment Test";
			experiment.ID = "444";
			experiment.TotalTrials = 10;

			Assets.Scripts.Model.Environment env = new Assets.Scripts.Model.Environment();
			env.Name = "My Environment";
			env.ArenaType = ArenaType.SQUARE;
			experiment.Environment = env;
		}	

		lbParticipant.text = "Participant Name: " + participant.FirstName + " " + participant.LastName;
		lbExperiment.text = "Experiment: " + experiment.Name + " - " + experiment.Environment.Name;
		lbTrials.text = "Total Trials: " + experiment.TotalTrials;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit(); 
		}
	}

	/// <summary>
	/// Wired to the start button; GameManager carries the selection across the load.
	/// </summary>
	public void onStartClick()
	{
		Application.LoadLevel ("ExperimentIntroScene");
	}
}
