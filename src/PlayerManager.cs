/*
 * Drives the player avatar, which has three child objects: PlayerAvatarCube, PlayerAvatarSphere
 * and PlayerAvatarTetra. It tracks the current colour and form that GameManager changes through
 * setPlayerColor and setPlayerForm. When the player enters a wall trigger, it checks that state
 * against the gate's colour and form for the current mode. A match scores a point; a mismatch
 * calls gameManager.gameOver. GameManager calls resetPlayer between runs and Activate at the start
 * of each run.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerManager : ManagerBase
{
    /// <summary>
    /// The 0.7 height matches the 0.7 GameManager adds above each tile when moving the player.
    /// Activate places the avatar 3 units higher, at (0, 3.7, 0), so the bounce ease in GameManager
    /// drops it back to this point.
    /// </summary>
    private Vector3 startPosition = new Vector3(0.0f, 0.7f, 0.0f);

	private COLOR playerColor;
	private FORM playerForm;

	void Awake () {
        // resetPlayer reads gameManager.GetGameMode, so a GameManager must already be in the scene
        // when this Awake runs; the lazy property finds it.
        resetPlayer();    
    }

    /// <summary>
    /// GameManager.OnPlayClicked sets COLOR_CHANGE just before calling this, so normally only the
    /// cube is tinted, with colors[(int)COLOR.red]. Only the cube is then shown, matching the
    /// FORM.cube reset above.
    /// </summary>
    public void Activate() {	//  activate player
        playerColor = COLOR.red;
        playerForm = FORM.cube;
        switch (gameManager.GetGameMode()) {
            case GlobalDefine.GAMEMODE.COLOR_CHANGE:
                transform.Find("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getColor((int)playerColor);
                break;
            case GlobalDefine.GAMEMODE.FORM_CHANGE:
                transform.Find("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
                transform.Find("PlayerAvatarSphere").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
                transform.Find("PlayerAvatarTetra").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
                break;
            case GlobalDefine.GAMEMODE.DUAL_CHANGE:
                transform.Find("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getColor((int)playerColor);
                transform.Find("PlayerAvatarSphere").GetComponent<Renderer>().material.color = gameManager.getColor((int)playerColor);
                transform.Find("PlayerAvatarTetra").GetComponent<Renderer>().material.color = gameManager.getColor((int)playerColor);
                break;

        }
        transform.position = startPosition + new Vector3(0, 3, 0);
        transform.Find("PlayerAvatarCube").gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides all three forms, so the avatar stays invisible until Activate. DUAL_CHANGE leaves the
    /// materials as they are. Any mode value not listed falls to default and tints the cube like
    /// COLOR_CHANGE.
    /// </summary>
    public void resetPlayer() { //   reset player position and form
        transform.Find("PlayerAvatarCube").gameObject.SetActive(false);
        transform.Find("PlayerAvatarSphere").gameObject.SetActive(false);
        transform.Find("PlayerAvatarTetra").gameObject.SetActive(false);
        transform.position = startPosition;
        playerColor = COLOR.red;
        playerForm = FORM.cube;
        switch (gameManager.GetGameMode()) {
            case GlobalDefine.GAMEMODE.COLOR_CHANGE:
                transform.Find("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getColor((int)playerColor);
                break;
            case GlobalDefine.GAMEMODE.FORM_CHANGE:
                transform.Find("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
                transform.Find("PlayerAvatarSphere").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
                transform.Find("PlayerAvatarTetra").GetComponent<Renderer>().material.color = gameManager.getPlayerFormColor();
                break;
            case GlobalDefine.GAMEMODE.DUAL_CHANGE:
                break;
            default:
                transform.Find("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getColor((int)playerColor);
                break;
        }
    }

    public Vector3 getStartPosition() {	//  get player start position
        return startPosition;
    }

	/// <summary>
	/// Tints all three forms, not just the visible one, so a later form switch keeps the colour.
	/// The int value of color indexes GameManager.colors; GameManager cycles it modulo
	/// colors.Length, which keeps it in range.
	/// </summary>
	public void setPlayerColor(COLOR color) {	//  set player color
		transform.Find("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getColor((int)color);
		transform.Find("PlayerAvatarSphere").GetComponent<Renderer>().material.color = gameManager.getColor((int)color);
		transform.Find("PlayerAvatarTetra").GetComponent<Renderer>().material.color = gameManager.getColor((int)color);
		playerColor = color;
   }

	/// <summary>
	/// Hides every form, then shows only the one that matches; a FORM value outside these three
	/// leaves none visible. It then re-tints all forms from the palette using playerColor, which
	/// replaces the playerFormColor that FORM_CHANGE mode set earlier.
	/// </summary>
	public void setPlayerForm(FORM form) {	//  set player form
		transform.Find("PlayerAvatarCube").gameObject.SetActive(false);
		transform.Find("PlayerAvatarSphere").gameObject.SetActive(false);
		transform.Find("PlayerAvatarTetra").gameObject.SetActive(false);
		if (form == FORM.cube) {
			transform.Find("PlayerAvatarCube").gameObject.SetActive(true);
		}
		if (form == FORM.sphere) {
			transform.Find("PlayerAvatarSphere").gameObject.SetActive(true);
		}
		if (form == FORM.tetra) {
			transform.Find("PlayerAvatarTetra").gameObject.SetActive(true);
		}
		transform.Find("PlayerAvatarCube").GetComponent<Renderer>().material.color = gameManager.getColor((int)playerColor);
		transform.Find("PlayerAvatarSphere").GetComponent<Renderer>().material.color = gameManager.getColor((int)playerColor);
		transform.Find("PlayerAvatarTetra").GetComponent<Renderer>().material.color = gameManager.getColor((int)playerColor);
		playerForm = form;
    }
    
	/// <summary>
	/// Runs for any trigger collider the player enters. isAllowGo stays false unless the check for
	/// the current mode passes, so a mode value outside the three cases also ends the game.
	/// </summary>
	public void OnTriggerEnter(Collider collider) {	//  collision event between player cube and wall
		bool isAllowGo = false;
		switch (gameManager.GetGameMode()) { //	chack game mode
		    case GlobalDefine.GAMEMODE.COLOR_CHANGE: //  color change mode
			    if (playerColor == collider.GetComponentInParent<WallManager>().getColor()) {
				    isAllowGo = true;
			    }
			break;
		case GlobalDefine.GAMEMODE.FORM_CHANGE: // form change mode
			if (playerForm == collider.GetComponentInParent<WallManager> ().getForm ()) {
				isAllowGo = true;
			}
			break;
		case GlobalDefine.GAMEMODE.DUAL_CHANGE: // color form change mode
			if (playerColor == collider.GetComponentInParent<WallManager> ().getColor () 
				&& playerForm == collider.GetComponentInParent<WallManager> ().getForm ()) {
				isAllowGo = true;
			}
			break;
		}
		if (isAllowGo) { //	hit! show particle and increment score
			soundManager.playMoveSound ();
			// Each point can move ScoreManager to FORM_CHANGE at score 3 and to DUAL_CHANGE at
			// score 6. GameManager.Update copies that mode every frame, so the next gate is judged
			// under the new rule.
			scoreManager.addScore ();
			collider.GetComponentInParent<WallManager> ().ColorizeGate ();
		} else { //	wrong! game over
			gameManager.gameOver ();
		}
    }
}
