/*
 * Persists across scene loads and carries the chosen participant and experiment between the list,
 * summary and experiment scenes.
 */
using UnityEngine;
using Assets.Scripts.Model;

public class GameManager : MonoBehaviour {

	public GameManager() {}

	public Participant SelectedParticipant {get; set;}

	public Experiment SelectedExperiment {get; set;}

	// Use this for initialization
	void Start () {	
	}

	void Awake() {
		DontDestroyOnLoad(this);
	}
}
