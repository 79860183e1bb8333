/*
 * Runs a mode in which, once started, the player spins on its own at player.velocity degrees per
 * second. Slow motion divides that speed by slowMotionSpeed and zooms the camera from size 5
 * toward 4.8 while ViewportHandler is off. Ending slow motion, or reaching game over, restores the
 * saved speed and the camera.
 */
using System.Collections;
using UnityEngine;


public class SlowController : Controller
{
    float playerVelocity;
    public float slowMotionSpeed;
    bool zoomEnabled;

    public void startGame()
    {
        if (currentState == States.Idle)
        {
            // The speed saved here is what slowMotionEnds and game over restore.
            playerVelocity = player.velocity;
            tap.stopBlink();
            tap.gameObject.SetActive(false);
            currentState = States.Running;
            StartCoroutine(spawnCollectables());
        }
    }



    public void slowMotionStart()
    {
        if (currentState == States.Running)
        {
            zoomEnabled = true;
            // With velocity 200 and slowMotionSpeed 4, the shape turns at 50 degrees per second.
            player.velocity = player.velocity / slowMotionSpeed;
            Camera.main.GetComponent<ViewportHandler>().enabled = false;
            StartCoroutine(Lerp());
        }

    }



    IEnumerator Lerp()
    {
        while (Camera.main.orthographicSize > 4.8f)
        {
            if (zoomEnabled)
            {
                // Each frame closes 15 × deltaTime of the remaining gap, and the loop stops early
                // once slow motion ends.
                Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 4.80f, Time.deltaTime * 15);
            }
            else
            {
                break;
            }
            yield return null;
        }
    }

    public void slowMotionEnds()
    {
        if (currentState == States.Running)
        {
            zoomEnabled = false;
            player.velocity = playerVelocity;
            Camera.main.GetComponent<ViewportHandler>().enabled = true;
            Camera.main.orthographicSize = 5;
        }

    }


    void Update()
    {
        if (currentState != States.Idle && currentState != States.Paused)
        {
            // Spinning continues after game over as well; only the Idle and Paused states stop it.
            player.rotationSound = null;
            player.transform.Rotate(new Vector3(0, 0, player.velocity * Time.deltaTime));
            player.duplicate.transform.Rotate(new Vector3(0, 0, player.velocity * Time.deltaTime));
        }

        if (currentState == States.Gameover)
        {
            player.velocity = playerVelocity;
            Camera.main.GetComponent<ViewportHandler>().enabled = true;
            Camera.main.orthographicSize = 5;
        }
    }


}
