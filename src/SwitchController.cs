/*
 * Plays the single-shape mode with a color switcher started alongside the blinking prompt. The
 * first tap starts spawning, and later taps rotate the player.
 */
using UnityEngine;


public class SwitchController : Controller
{

    public ColorSwitch colorSwitch;

    override
    protected void start()
    {
        tap.Start();
        tap.startBlink();
        colorSwitch.StartSwitching();
    }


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
}
