/*
 * Lists the participant's experiments as clickable items with VR turned off. A click stores the
 * chosen experiment on the persistent GameManager and loads ExperimentSelectedScene. The
 * participant comes from that manager, or is built here with four experiments when none is
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Model;
using UnityEngine.Events;
using UnityEngine.VR;

public class ExperimentsListSceneManager : MonoBehaviour {

	public Text lbName;
	public GameObject experimentListItemPF;
	public GameObject canvas;

	GameManager manager;

	Participant participant;

	int ExpX = -130;
	int ExpY = 100;
	int ExpYGap = -40;

	// Use this for initialization
	void Start () {
		VRSettings.enabled = false;
		//Get reference to the game manager created on the first scene and get Player Object
		manager = FindObjectOfType<GameManager>();  

		// Covers both a missing manager and a manager with no participant chosen.
		if ((manager == null) || (manager.SelectedParticipant == null)) {

			participant = new Participant ();
			participant.FirstName = "Hola";
			participant.LastName = "Mundo";

			//TEST FOR EXPERIMENTS
			Experiment exp1 = new Experiment();
			exp1.Name = "Experiment 1";
			exp1.ID = "12";
			Experiment exp2 = new Experiment();
			exp2.Name = "Really Long Experiment Name for Testing";
			exp2.ID = "32";
			Experiment exp3 = new Experiment();
			exp3.Name = "Experiment 3";
			exp3.ID = "58";
			Experiment exp4 = new Experiment();
			exp4.Name = "This is another Experiment for this patient";
			exp4.ID = "54";

			participant.Experiments.Add(exp1);
			participant.Experiments.Add(exp2);
			participant.Experiments.Add(exp3);
			participant.Experiments.Add(exp4);

		} else {
			participant = manager.SelectedParticipant;
		}


		lbName.text = participant.FirstName + " " + participant.LastName;

		foreach (Experiment exp in participant.Experiments)
		{
			GameObject item = Instantiate (experimentListItemPF, canvas.transform.position,  Quaternion.identity) as GameObject;
			Text lbExpTitle = item.GetComponentInChildren<Text> ();
			lbExpTitle.text = exp.Name;
			Button btnExpClicked = item.GetComponentInChildren<Button> ();
			// Copying the loop variable gives each listener its own captured experiment, whatever
			// the compiler's foreach scoping.
			Experiment currentExperiment = exp;
			btnExpClicked.onClick.AddListener (()=>{
				Debug.Log ("this was clicked " + currentExperiment.ID + " - " + currentExperiment.Name);
				// Without a GameManager nothing is stored, and the next scene shows its own fixed
				// data.
				if (manager != null) {
					manager.SelectedExperiment = currentExperiment;
				}
				Application.LoadLevel ("ExperimentSelectedScene");
			});
			// The item is parented first so that localPosition is relative to the canvas. ExpY
			// then steps down by 40, so four items land at y 100, 60, 20 and -20.
			item.transform.parent = canvas.transform;
			item.transform.localPosition = new Vector3 (ExpX, ExpY, 0);
			ExpY += ExpYGap;
		}

	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit(); 
		}
	}

	public void OnExperimentListItemClicked(string experimentId)
	{
		Debug.Log ("HEYA " + experimentId);
	}
}
