/*
 * Counts timeToLoad down by frame time, then loads loadScene once it reaches zero.
 */
using UnityEngine;

public class LogoAppears : MonoBehaviour
{
    Color color;
	bool finished;
	public string loadScene;
	public float timeToLoad;

    void Update () {
		timeToLoad -= Time.deltaTime;
		if (timeToLoad <= 0) {
			Application.LoadLevel (loadScene);
		}
    }
}
