/*
 * Makes the sprite fully opaque, keeping its starting RGB, then lowers the alpha by 0.05 each
 * frame until it reaches zero after about 20 frames.
 */
using System.Collections;
using UnityEngine;


public class Flash : MonoBehaviour
{
    SpriteRenderer sr;
    Color color;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        color = sr.color;
    }
    public void startFlash()
    {
        StartCoroutine(flash());
    }


    IEnumerator flash()
    {
        color.a = 1;
        sr.color = color;
        while (color.a > 0f)
        {
            color.a -= 0.05f;
            sr.color = color;
            yield return null;
        }
    }


}
