using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Classic gameplay version, the game object is rotated just to one side.
/// </summary>
public class ClassicController : Controller
{

    /// <summary>
    /// Rotation of the Player game object in the click action.
    /// </summary>
    public void Rotate()
    {

        // Always turns in one direction. Running is checked first, so the tap that leaves Idle
        // starts spawning without rotating.
        if (this.currentState == States.Running)
        {
            StartCoroutine(this.player.Rotate(1));
        }

        if (this.currentState == States.Idle)
        {
            this.tap.stopBlink();
            this.currentState = States.Running;
            StartCoroutine(spawnCollectables());
        }

    }




}
