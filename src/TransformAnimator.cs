/*
 * Plays a one-shot shrink-and-fade effect on the sprite after StartAnimation is called. The sprite
 * is hidden whenever no effect is running.
 */
using UnityEngine;

public class TransformAnimator : MonoBehaviour
{
    private bool animate;
    private SpriteRenderer sprite;
    private Color fadeColor;
    private Vector2 resetScale;
    private Color startColor;
    public Vector3 scale = new Vector3(1, 1, 0);
    public bool fade = true;
    public float factor = -1;
    public float fadeFactor = 0.04f;
    // Use this for initialization
    void Start()
    {
        resetScale = transform.localScale;
        sprite = gameObject.GetComponent<SpriteRenderer>();
        startColor = sprite.color;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (animate)
        {
            sprite.enabled = true;
            // A negative factor shrinks x and y each physics step; the default zero z leaves depth
            // unchanged.
            transform.localScale += scale * factor * Time.deltaTime;
            fadeColor = sprite.color;
            // Alpha drops a fixed fadeFactor per step, so starting from 1 at 0.04 the effect ends
            // after 25 steps and restores the scale and colour captured in Start.
            fadeColor.a -= fadeFactor;
            sprite.color = fadeColor;
            if (sprite.color.a <= 0)
            {
                transform.localScale = resetScale;
                sprite.color = startColor;
                animate = false;
            }
        }
        else
        {
            sprite.enabled = false;
        }
    }

    public void StartAnimation()
    {
        animate = true;
    }
}
