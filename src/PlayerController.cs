using UnityEngine;

public class PlayerController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Any collider entering this trigger counts as reaching the goal; no tag or layer is checked.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Throws if no object carries the GameController tag.
        var gameController = GameObject.FindGameObjectWithTag("GameController");
        gameController.BroadcastMessage("OnGoalReached");
    }
}
