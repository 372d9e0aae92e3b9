/*
 * Destroys its own GameObject one second after Start; Update does nothing.
 */
using UnityEngine;

public class particleScript : MonoBehaviour {
    void Start() {
        Destroy(gameObject, 1.0f);
    }
    void Update() {
    }
}
