/*
 * Gameplay mode where each tap rotates the player, and the direction follows the score's parity:
 * an even score turns by +1 step and an odd score by -1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class AlternateController : Controller
{

    private int turn = 1;

    public void Rotate()
    {

        if (currentState == States.Running)
        {
            StartCoroutine(player.Rotate(turn));
        }

        if (this.currentState == States.Idle)
        {
            this.tap.stopBlink();
            this.currentState = States.Running;
            StartCoroutine(spawnCollectables());
        }

    }


    void Update(){
        if(this.currentState == States.Running){
            int score = 0;
            // A label that fails to parse leaves score at 0, so turn becomes 1.
            int.TryParse(this.score.text,out score);

            if(score%2==0){
                this.turn = 1;
            }else{
                this.turn = -1;
            }

        }

    }


}
