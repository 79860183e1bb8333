/*
 * Runs a two-player mode in which two mirrored shapes, the original and a clone at the negated x
 * position, are each turned by their own tap handler. The game stays idle until both tap prompts
 * have stopped blinking. Then spawnCollectables drops the same prefab on both sides every
 * spawnTime seconds and raises the fall and turn speeds after each spawn. gameOver clears the
 * spawned pieces and slows time before the inherited end animation runs.
 */
using System.Collections;
using UnityEngine;


public class DoubleController : Controller
{

    public Blink tapRight;
    Box playerRight;

    public void RotateLeft()
    {
        // Checking Running before Idle means the tap that starts the game does not also rotate the
        // shape.
        if (currentState == States.Running)
        {
            StartCoroutine(player.Rotate(1));
        }

        if(currentState == States.Idle)
        {
            tap.stopBlink();
            // The game starts only from whichever side is tapped second: while tapRight still
            // reports masterBlink, this tap just stops the left prompt.
            if (!tapRight.masterBlink)
            {
                currentState = States.Running;
                StartCoroutine(spawnCollectables());
            }
        }

    }

    public void RotateRight()
    {
        if (currentState == States.Running)
        {
            StartCoroutine(playerRight.Rotate(1));
        }

        if (currentState == States.Idle)
        {
            tapRight.stopBlink();
            if (!tap.masterBlink)
            {
                currentState = States.Running;
                StartCoroutine(spawnCollectables());
            }
        }

    }

    override
    protected void start()
    {
        tapRight.Start();
        tapRight.startBlink();
        tap.Start();
        tap.startBlink();
        // Mirrors the player across x = 0, so a player at (-2, 1, 0) gets a twin at (2, 1, 0). The
        // duplicate is cloned to the same spot and linked so the clone has its own copy.
        Vector3 playerRightPosition = new Vector3(-player.transform.position.x, player.transform.position.y, player.transform.position.z);
        playerRight = Instantiate(player.gameObject, playerRightPosition, Quaternion.identity).GetComponent<Box>();
        GameObject tDuplicateRight = Instantiate(player.duplicate.gameObject, playerRightPosition, Quaternion.identity);
        playerRight.duplicate = tDuplicateRight.GetComponent<TransformAnimator>();
        // Both shapes and both duplicates shrink to 90% so that two fit on screen.
        player.transform.localScale *= 0.9f;
        player.duplicate.transform.localScale *= 0.9f;
        playerRight.transform.localScale *= 0.9f;
        playerRight.duplicate.transform.localScale *= 0.9f;
    }

    override
    protected IEnumerator spawnCollectables()
    {
        // Right-side spawns use the spawn point mirrored across x = 0, computed once when the loop
        // starts.
        Vector3 spawnPointRight = new Vector3(-spawnPoint.position.x, spawnPoint.position.y, spawnPoint.position.z);
        // Integer Random.Range excludes its maximum, so the first money-carrying pair comes after
        // 3 to 9 spawns.
        int nextTransfer = Random.Range(3, 10);
        int tCounter = 0;
        while (true)
        {
            yield return new WaitForSeconds(spawnTime);
            if (currentState == States.Running)
            {
                //spawn objects
                tCounter++;

                Collectable toSpawn = collectables[Random.Range(0, collectables.Length)];
                Color color = colors[Random.Range(0, colors.Length)];
                Collectable collectableLeft = Instantiate(toSpawn, spawnPoint.position, spawnPoint.rotation);
                collectableLeft.transform.parent = gameObject.transform;
                collectableLeft.setColor(color);
                //draw right
                color = colors[Random.Range(0, colors.Length)];
                Collectable collectableRight = Instantiate(toSpawn, spawnPointRight, spawnPoint.rotation);
                collectableRight.transform.parent = gameObject.transform;
                collectableRight.setColor(color);

                // On that spawn both pieces carry 1 to 3 coins each, and the countdown restarts at
                // 5 to 14 spawns.
                if (tCounter == nextTransfer)
                {
                    collectableLeft.setMoney(Random.Range(1, 4));
                    collectableRight.setMoney(Random.Range(1, 4));
                    tCounter = 0;
                    nextTransfer = Random.Range(5, 15);

                }

                StartCoroutine(changeBorderColor());


                //set velocity
                collectableLeft.velocity = velocity;
                collectableRight.velocity = velocity;
                //increase velocity slightly
                velocity = velocity + obsSpeedFactor;
                // Each shape's turn speed rises 200 times as fast as the fall speed, so turning
                // keeps up with the pieces.
                player.velocity = player.velocity + (obsSpeedFactor * 200);
                playerRight.velocity = playerRight.velocity + (obsSpeedFactor * 200);
            }
        }
    }



    public override void gameOver(float seconds)
    {
        // The state check makes every call after the first do nothing.
        if (currentState != States.Gameover)
        {
            currentState = States.Gameover;
            Collectable[] rCollectables = gameObject.GetComponentsInChildren<Collectable>();

            for (int k = 0; k < rCollectables.Length; k++)
            {
                Destroy(rCollectables[k].gameObject);
            }
            // The old timeScale is kept before time is slowed. With slowness 4, time runs at 0.25
            // and fixedDeltaTime is also divided by 4, so physics still steps as often in real
            // time.
            timeScale = Time.timeScale;
            Time.timeScale = 1.0f / slowness;
            Time.fixedDeltaTime /= slowness;
            StartCoroutine(gameOverAnimation(seconds));
        }

    }



}
