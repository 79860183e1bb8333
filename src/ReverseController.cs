/*
 * Plays the single-shape mode with the main camera turned 180 degrees. The first tap stops the
 * prompt and starts spawning, and later taps rotate the player.
 */
using UnityEngine;


public class ReverseController : Controller
{

    public void Rotate()
    {
        if (currentState == States.Running)
        {
            StartCoroutine(player.Rotate(1));
        }

        if (currentState == States.Idle)
        {
            tap.stopBlink();
            currentState = States.Running;
            StartCoroutine(spawnCollectables());
        }
    }


    override
    protected void start()
    {
        tap.Start();
        tap.startBlink();
        Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
    }
}
