/*
 * Shows the intro screen before an experiment. Start hides the cursor, turns VR on and fills three
 * labels with the participant's first name, the trial total and a countdown. Each frame, Update
 * lowers the countdown by the frame time and loads the square experiment scene once it drops below
 * zero.
 */
using UnityEngine;
using UnityEngine.VR;
using Assets.Scripts.Model;
using UnityEngine.UI;

public class ExperimentIntroManager : MonoBehaviour {

    private GameManager manager;
    public Text lbName;
    public Text lbTrials;
    public Text lbCountdown;

    /// <summary>
    /// Seconds left before the experiment scene loads, starting at 15.
    /// </summary>
    private float countDown = 15.0f;

    // Use this for initialization
    void Start () {

        //hides the mouse cursor
        Cursor.visible = false;

        manager = FindObjectOfType<GameManager>();

        VRSettings.enabled = true;

        Experiment experiment;
        Participant participant;
        // Without a GameManager in the scene, made-up participant and experiment data fill the
        // labels instead.
        if (manager != null)
        {
            experiment = manager.SelectedExperiment;
            participant = manager.SelectedParticipant;
        }
        else
        {
            participant = new Participant();
            participant.FirstName = "John";
            participant.LastName = "Snow";

            experiment = new Experiment();
            experiment.Name = "Experiment Test";
            experiment.ID = "444";
            experiment.TotalTrials = 10;
            experiment.Environment = new Environment();
            experiment.Environment.Name = "My Environment";
            experiment.Environment.ArenaType = ArenaType.SQUARE;
        }

        lbName.text = "Welcome " + participant.FirstName;
        lbTrials.text = "The experiment consists of " + experiment.TotalTrials + " total trials";
        // The "0" format rounds to whole seconds, so 14.6 shows as 15.
        lbCountdown.text = "The experiment will start in " + countDown.ToString("0") + " seconds";
    }

    // Update is called once per frame
    void Update () {
        countDown -= Time.deltaTime;

        lbCountdown.text = "The experiment will start in " + countDown.ToString("0") + " seconds";

        if (countDown < 0.0f)
        {
            countDown = 0.0f;
            Application.LoadLevel("SquareExperimentScene");
        }

        // Right Control flips cursor visibility, and Escape quits.
        if (Input.GetKeyDown(KeyCode.RightControl))
        {
            //toggles the mouse cursor
            if (Cursor.visible == false)
            {
                Cursor.visible = true;
            }
            else
            {
                Cursor.visible = false;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //closes the application            
            Application.Quit();
        }
    }
}
