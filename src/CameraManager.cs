using UnityEngine;

/// <summary>
/// Sits on the main camera: once followPlayer is called it keeps its offset from the player each frame, until
/// resetCamera puts it back where it started.
/// </summary>
public class CameraManager : ManagerBase
{
    private Vector3 startPosition;
    private Vector3 offset;
    private bool following;

    void Awake() {
        startPosition = transform.position;
    }

    void Update() {
        if (following) {
            transform.position = playerManager.transform.position + offset;
        }
    }

    public void followPlayer() {    //  keep the present offset from the player
        offset = transform.position - playerManager.transform.position;
        following = true;
    }

    public void resetCamera() { //  back to the start, with the field of view the game-over bounce narrowed
        following = false;
        transform.position = startPosition;
        GetComponent<Camera>().fieldOfView = 40;
    }
}
