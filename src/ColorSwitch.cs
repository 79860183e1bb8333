/*
 * Trigger zone that recolors collectables passing through it. StartSwitching must be called first:
 * it caches the controller's palette and this sprite, then starts a loop. While the game is
 * Running, that loop waits changeSeconds, picks a random palette color and fades the sprite and
 * trail toward it. Collectables entering the trigger take currentColor, which is the fade target
 * and may differ from the color on screen during a fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColorSwitch : MonoBehaviour
{

    public ParticleSystem trail;
    public float changeSeconds;
    private Controller controller;
    private Color[] colors;
    private Color currentColor;
    private SpriteRenderer sprite;
    public void StartSwitching()
    {
        this.controller = FindObjectOfType<Controller>();
        this.colors = controller.getColors();
        this.sprite = this.GetComponent<SpriteRenderer>();
        StartCoroutine(switchColor());
    }

    IEnumerator switchColor()
    {
        this.currentColor = this.colors[Random.Range(0, this.colors.Length)];
        this.sprite.color = this.currentColor;
        this.trail.startColor = this.currentColor;
        while (true)
        {
            if (this.controller.getGameState() == States.Running)
            {
                yield return new WaitForSeconds(this.changeSeconds);
                this.currentColor = this.colors[Random.Range(0, this.colors.Length)];
                StartCoroutine(changeColor());
            }
            else
            {
                yield return null;
            }

        }
    }

    IEnumerator changeColor()
    {
        while (this.sprite.color != this.currentColor)
        {
            // Each frame closes a share of the gap equal to deltaTime*15, and the loop runs until
            // the sprite color compares equal to currentColor.
            this.sprite.color = Color.Lerp(this.sprite.color, this.currentColor, Time.deltaTime * 15);
            this.trail.startColor = Color.Lerp(this.trail.startColor, this.currentColor, Time.deltaTime * 15);
            yield return null;
        }

    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Collectable")
        {
            Collectable col = collision.gameObject.GetComponent<Collectable>();
            col.setColor(this.currentColor);
        }
    }
}
