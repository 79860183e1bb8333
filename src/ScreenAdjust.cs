/*
 * Moves this object to the screen center in pixel units plus offsets, for example (540 + xoffset,
 * 960 + yoffset) on a 1080 by 1920 screen. With matchScreen set, it also scales the object to the
 * screen's pixel size.
 */
using UnityEngine;

public class ScreenAdjust : MonoBehaviour
{

    public float xoffset;
    public float yoffset;
    public float z;

    public bool matchScreen = false;
    // Use this for initialization
    void Start()
    {

        Vector3 pos = new Vector3(Screen.width * 0.5f + xoffset, Screen.height * 0.5f + yoffset, z);
        transform.position = pos;
        float newWidth = Screen.width;
        float newHeight = Screen.height;
        Vector3 scale = new Vector3(newWidth, newHeight, 1f);
        if (matchScreen)
        {
            transform.localScale = scale;
        }


    }
}
