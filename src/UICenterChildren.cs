/*
 * Moves this object's direct children so the combined bounds of its widgets sit centered on its
 * own position, along the chosen axes. It runs once at Start, then on request or every frame.
 */
using UnityEngine;
public class UICenterChildren : MonoBehaviour
{
    public enum Direction
    {
        None,
        Horizontal,
        Vertical,
        Both,
    }
    public bool everyFrame;
    public bool repositionNow;
    public Direction direction = Direction.Both;
    private void Start()
    {
        Recenter();
    }
    private void Update()
    {
        if(everyFrame)
        {
            Recenter();
        }
        // repositionNow is a one-shot request: it is cleared before recentering, so each set
        // triggers one recenter.
        if(repositionNow)
        {
            repositionNow = false;
            Recenter();
        }
     }
    private void Recenter()
    {
        if(direction != Direction.None)
        {
            Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
            Vector3 center = bounds.center;
            if (direction == Direction.Horizontal || direction == Direction.Both)
            {
                // Example: position x 0 and bounds center x 0.3 give diff -0.3, which shifts every
                // child left by 0.3.
                float diff = transform.position.x - center.x;
                foreach (Transform child in transform)
                {
                    child.Translate(diff, 0, 0);
                }
            }
            if (direction == Direction.Vertical || direction == Direction.Both)
            {
                float diff = transform.position.y - center.y;
                foreach (Transform child in transform)
                {
                    child.Translate(0, diff, 0);
                }
            }
        }
    }
}
