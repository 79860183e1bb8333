using UnityEngine;

/// <summary>
/// Keeps the camera it sits on at its orthographic size while enabled. SlowController switches it
/// off for the slow-motion zoom and back on to end it.
/// </summary>
public class ViewportHandler : MonoBehaviour
{
    public float orthographicSize = 5;

    void Update()
    {
        this.GetComponent<Camera>().orthographicSize = this.orthographicSize;
    }
}
