/*
 * Turns mouse or touch drags into swipe flags each frame. The flags are exposed through a static
 * Instance set in Start, and other code reads them via Direction or isSwiping.
 */
using UnityEngine;

public enum SwipeDirection
{
    None = 0,
    Left = 1 << 0,
    Right = 1 << 1,
    Up = 1 << 2,
    Down = 1 << 3,
}

public class SwipeManager : MonoBehaviour
{
    private static SwipeManager instance;
    public static SwipeManager Instance
    {
        get { return instance; }
    }
    public SwipeDirection Direction { get; set; }
    Vector3 touchPosition;
    float swipeResistanceX = 50.0f;
    float swipeResistanceY = 100.0f;
    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        Direction = SwipeDirection.None;
        if (Input.GetMouseButtonDown(0))
        {
            touchPosition = Input.mousePosition;
        }
        if (Input.GetMouseButton(0))
        {
            // Delta is start minus current, so a drag from (100,200) to (180,190) gives (-80,10):
            // x passes the 50 threshold as Right, and y stays under 100.
            Vector2 deltaSwipe = touchPosition - Input.mousePosition;
            if (Mathf.Abs(deltaSwipe.x) > swipeResistanceX)
            {
                Direction |= (deltaSwipe.x < 0 ? SwipeDirection.Right : SwipeDirection.Left);
            }

            if (Mathf.Abs(deltaSwipe.y) > swipeResistanceY)
            {
                Direction |= (deltaSwipe.y < 0 ? SwipeDirection.Up : SwipeDirection.Down);
            }
        }
    }

    public bool isSwiping(SwipeDirection dir)
    {
        // This is an exact match, so a diagonal swipe holding both flags matches neither single
        // direction.
        if (Direction == dir)
            return true;
        return false;
    }
}
