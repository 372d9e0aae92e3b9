using System;
using UnityEngine;

/// <summary>
/// Turns a mouse drag into one of the four unit vectors GameManager.checkSwipe compares against: screen right
/// (1,0,0), left (-1,0,0), up (0,0,1), down (0,0,-1), by the larger axis of the drag. A short tap raises zero,
/// which matches no direction.
/// </summary>
public class SwipeInput : MonoBehaviour
{
    public event Action<Vector3> OnSwipe;
    public float minSwipeDistance = 50f;   //  shorter drags are taps

    private Vector3 pressPosition;

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            pressPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0) && OnSwipe != null) {
            Vector3 drag = Input.mousePosition - pressPosition;
            if (Math.Max(Math.Abs(drag.x), Math.Abs(drag.y)) < minSwipeDistance) {
                OnSwipe(Vector3.zero);
            } else if (Math.Abs(drag.x) > Math.Abs(drag.y)) {
                OnSwipe(new Vector3(Math.Sign(drag.x), 0, 0));
            } else {
                OnSwipe(new Vector3(0, 0, Math.Sign(drag.y)));
            }
        }
    }
}
