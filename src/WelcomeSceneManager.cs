/*
 * Welcome screen that takes a participant code and fetches that participant from the API. On
 * success it stores the parsed participant on the GameManager and loads the experiments list
 * scene. Start turns VR off and frees and shows the cursor so the input field and button can be
 * used. Pressing Escape quits.
 */
using HTTP;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

public class WelcomeSceneManager : MonoBehaviour
{
    public InputField txtParticipantCode;
    public Text lbStatus;
    private GameManager manager;
    // Use this for initialization
    void Start()
    {

        UnityEngine.VR.VRSettings.enabled = false;
        // Looked up once here, so a GameManager must be in the scene before Start runs for the
        // success path to work.
        manager = FindObjectOfType<GameManager>();

        if (!Cursor.visible)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void onStartClick()
    {
        if (txtParticipantCode != null)
        {

            lbStatus.text = "Checking...";
            var participantRequest = new Request("get", APIManager.Instance().EndpointGetParticipant(txtParticipantCode.text));
            participantRequest.Send((request) =>
            {
                // The three branches are: any non-200 status is a server or network error, a 200
                // with an empty body means no such participant, and anything else is parsed.
                if (request.response.status != 200)
                {
                    lbStatus.text = "There was an error getting the information. Please try again.";
                }
                else if (string.IsNullOrEmpty(request.response.Text))
                {

                    lbStatus.text = "The participant could not be found. Please try another participant code.";

                }
                else
                {

                    manager.SelectedParticipant = NavWellJSONParser.Instance().GetParticipant(request.response.Text);
                    // The scene is loaded only after the participant is stored, so the next scene
                    // can read it from the GameManager.
                    Application.LoadLevel("ExperimentsListScene");
                }
            });
        }
    }
}
