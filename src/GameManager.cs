using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using GemMine.EasyEasing;

/// <summary>
/// Runs the menu, game and game-over states, keeps a queue of track tiles ahead of the player, and
/// moves the player from tile to tile.
/// </summary>
public class GameManager : ManagerBase
{
    public enum Direction
    {
        none,
        up,
        down,
        left,
        right
    }

    public enum GameState
    {
        menu,
        game,
        over,
        exit,
    }

    private Vector3 startPosition = Vector3.zero;
    private Vector3 actualPosition = Vector3.zero;
    private Vector3 direction;
    /// <summary>
    /// checkSwipe compares incoming swipe vectors to these exactly, so a swipe only registers if it
    /// is one of these four unit vectors.
    /// </summary>
    private Vector3 down = new Vector3(0, 0, -1), up = new Vector3(0, 0, 1), right = new Vector3(1, 0, 0), left = new Vector3(-1, 0, 0);
    private float offset = 1;

    /// <summary>
    /// wallCount counts down the tiles left on the current straight; when it reaches 0 the next
    /// tile is a curve and a new length is drawn.
    /// </summary>
    private int wallCount, obstaclePosition;

    public GameObject wallObject;  //    Straigth Wall object
    public GameObject wallCurveObject; //  Curve Wall Object

    public GameObject menuPanel;
    public GameObject gameOverPanel;
    public GameObject gameUI;
    public GameObject btnColorChange;
    public GameObject btnFormChange;
    public GameObject btnContinue;
    public GameObject btnNotContinue;
    public SwipeInput swipeInput;

    public int minWallCount = 5;  //    Min length of the wall
	public int maxWallCount = 9;  //    Max length
    [HideInInspector]
    public GameManager.GameState gameState;

    [HideInInspector]
    public GameManager.Direction moveDir;   //  swipe direction 

    public Color[] colors;  //   color array
	public Color checkGateColor;    //  checked gate color
	public Color playerFormColor;   //  Player form color
	 private COLOR actColor; //  act color
    public GlobalDefine.GAMEMODE gameMode;
    private FORM actForm;   //  act form

    public int gateOnWall = 2;   //  gate wall id
	/// <summary>
	/// The generator keeps the queue at this many tiles, and Play is only accepted once the queue
	/// is full.
	/// </summary>
	public int tilesInAdvance = 10;  //  Advance tile
    public bool colorMode = true; //  set color mode on or off

	private List<GameObject> wallTiles;   //  wall tile array
	private GameObject actualTile;    //  act tile
	private bool gameCanStart;    //  start game?
	public float playerSpeed = 0.3f;  //  Player speed setting

	public Text gemsText, scoreText, bestScoreText, gamesPlayedText, gameOverBestScoreText, txtScore; //  text fields
	private float actualPlayerSpeed;  //  act player speed

    public Text txtLog;

    #region Google Game Sample
    private string mStatusText = "Ready.";
    const float FontSizeMult = 0.05f;
    private bool mWaitingForAuth = false;
    #endregion

    private void Awake() {	//  initilize values
		menuPanel.SetActive (true);
		gameOverPanel.SetActive (false);
        gameCanStart = false;
		gameState = GameState.menu;
		wallTiles = new List<GameObject> ();
		actColor = COLOR.red;
		actForm = FORM.cube;
        AdMobManager.Instance.Init();
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

	private void Start() {	//  set field size
		gameUI.SetActive (false);
		scoreManager.clearScore ();
		swipeInput.OnSwipe += checkSwipe;
		gameState = GameState.menu;
		setup ();
		// The generator runs for the whole life of this object and refills the queue as the player
		// removes tiles.
		StartCoroutine (generateCubes ());
	}

    //  Cube generate coroutine for game startup
	private IEnumerator generateCubes() {	//  generate cube coroutine
		while (true) {
			// Adds at most one tile every 0.15 s.
			yield return new WaitForSeconds (0.15f);
			if (wallTiles.Count < tilesInAdvance) {
				generateRaceTrack ();
			}
            if (wallTiles.Count >= tilesInAdvance) {
                gameCanStart = true;
            }
		}
    }

    private void resetGame() {   //  reset from start
		gameCanStart = false;
		actColor = COLOR.red;
		actForm = FORM.cube;
        playerManager.resetPlayer();
        cameraManager.resetCamera();
        scoreManager.clearScore();
        menuPanel.SetActive(true);
        gameOverPanel.SetActive(false);
        gameUI.SetActive(false);
        gameState = GameState.menu;
        // All tiles go before setup so the rebuilt track starts again at startPosition.
        foreach (GameObject wall in wallTiles) {
            Destroy(wall);
        }
        wallTiles.Clear();
        setup();
    }
    
    private void setup() {  //   basic setup
        direction = left;
        calculateWallLength();
        // No gate on the first straight, so the opening run is free.
        setGatePosition(false);
        actualPosition = startPosition;
        actualPlayerSpeed = playerSpeed;
    }

    public void checkSwipe(Vector3 direction) {  //  check swipe direction
        // Cleared first so a vector matching none of the four leaves no stale direction.
        moveDir = Direction.none;
        if (direction == down) {
            moveDir = Direction.down;
        }
        if (direction == up) {
            moveDir = Direction.up;
        }
        if (direction == left) {
            moveDir = Direction.left;
        }
        if (direction == right) {
            moveDir = Direction.right;
        }
    }

    void Update() {
        switch (gameState) {
            case GameState.menu:    //  main menu update
                bestScoreText.text = scoreManager.getHiScore().ToString("D3");
                gamesPlayedText.text = scoreManager.getGamesPlayed().ToString("D3");    //  hi-score display

                if (Input.GetKeyDown(KeyCode.Escape)) { //  game exit
                    gameState = GameState.exit;
                    exitGame();
                }
                break;
            case GameState.game:    //  game update
                scoreText.text = scoreManager.getScore().ToString();
                gemsText.text = scoreManager.getGemsCollected().ToString();
                // Mirrors ScoreManager's mode every frame, so the buttons change as score passes
                // the thresholds.
                switch (scoreManager.GetGameMode()) {
                    case (GlobalDefine.GAMEMODE.COLOR_CHANGE):  //  color change mode setting
                        gameMode = GlobalDefine.GAMEMODE.COLOR_CHANGE;
                        btnColorChange.SetActive(true);
                        btnFormChange.SetActive(false);
                        break;
                    case (GlobalDefine.GAMEMODE.FORM_CHANGE):   //  form change mode setting
                        gameMode = GlobalDefine.GAMEMODE.FORM_CHANGE;
                        btnColorChange.SetActive(false);
                        btnFormChange.SetActive(true);
                        break;
                    case (GlobalDefine.GAMEMODE.DUAL_CHANGE):   //  color form change mode setting
                        gameMode = GlobalDefine.GAMEMODE.DUAL_CHANGE;
                        btnColorChange.SetActive(true);
                        btnFormChange.SetActive(true);
                        break;
                }

                // A swipe direction only lasts until the next in-game Update.
                moveDir = Direction.none;
                break;
            case GameState.over:    //  game over update
                txtScore.text = scoreManager.getScore().ToString();
                scoreText.text = scoreManager.getScore().ToString();
                gemsText.text = scoreManager.getGemsCollected().ToString();
                gameOverBestScoreText.text = scoreManager.getHiScore().ToString();
                break;
            case GameState.exit:
                break;
            default:
                break;
        }

        // Polled every frame and set back to GAMEOVER_TO_NONE before acting, so each request runs
        // once.
        switch (GlobalDefine.Instance.gameOverToType) {
            case GlobalDefine.GAMEOVER_TO_NEWGAME: //  go to the game menu
                GlobalDefine.Instance.gameOverToType = GlobalDefine.GAMEOVER_TO_NONE;
                resetGame();

                break;
            case GlobalDefine.GAMEOVER_TO_CONTINUE: //  play game continue
                GlobalDefine.Instance.gameOverToType = GlobalDefine.GAMEOVER_TO_NONE;

                // The continue adds one point, which can also move the game into the next mode.
                scoreManager.addScore();
                ContinueGame();

                break;
            default:
                break;
        }
    }

	private void generateRaceTrack() {	//  generate race track wall
        // A finished straight turns, draws a new length and gate, and lays a curve; the curve also
        // uses up one count. Example: new wallCount 6 gives a curve, then straights placed at
        // counts 5, 4, 3, 2, 1, then the next curve.
        if (wallCount == 0) {   //  if reached to the wall count
            changeDirection();  
            calculateWallLength();
            setGatePosition(true);
            generateRaceTrackSegment(true);
        } else {    //  generate wall
			generateRaceTrackSegment (false);
        }
        wallCount--;
    }

	private void generateRaceTrackSegment(bool curve) { //  generate race track segment
		if (curve) {    //  if the curve wall
			// The curve is rotated to match the new heading: -90 when now heading left, 90 when
			// heading up.
			if (direction == left) {
				actualTile = Instantiate (wallCurveObject, actualPosition, Quaternion.Euler (new Vector3 (0, -90, 0)));
			} else {
				actualTile = Instantiate (wallCurveObject, actualPosition, Quaternion.Euler (new Vector3 (0, 90, 0)));
			}
        } else {    //  straigth wall
			if (direction == left) {
				actualTile = Instantiate (wallObject, actualPosition, Quaternion.Euler (new Vector3 (0, 0, 0)));
			} else {
				actualTile = Instantiate (wallObject, actualPosition, Quaternion.Euler (new Vector3 (0, 90, 0)));
			}
			// A straight carries a gate only when the count at placement equals gateOnWall.
			if (wallCount == gateOnWall) {
				actualTile.GetComponent<WallManager> ().Activate ();
			}
        }
        wallTiles.Add(actualTile);
        // Each tile sits one offset further along the current heading.
        actualPosition += direction * offset;
    }

    private void changeDirection() {    //  change wall direction
        // Only left and up alternate, so the track zigzags and never runs back on itself.
        if (direction == left) {
            direction = up;
        } else {
            direction = left;
        }
    }

    private void calculateWallLength() {    //  calculate max wall count
        // The integer Random.Range excludes its maximum: defaults give 5 to 8.
        wallCount = UnityEngine.Random.Range(minWallCount, maxWallCount);
    }

    private void setGatePosition(bool setGate) {    //  set gate position
        if (setGate) {
            // With wallCount 6 this gives 3 or 4; both are counts at which a straight follows the
            // curve, so each straight after a turn holds one gate.
            gateOnWall = UnityEngine.Random.Range(3, wallCount-1);
        } else {
            // 100 lies above every default length, so no straight ever matches it.
            gateOnWall = 100;
        }
    }

    public void OnPlayColorClicked() {  //  color mode on
        colorMode = true;
        OnPlayClicked();
    }

    public void OnPlayFormClicked() {   //  form mode on
        colorMode = false;
        OnPlayClicked();
    }

	public void OnPlayClicked() {	//	starts the game
        // Ignored until the generator has filled the queue.
        if (gameCanStart){
            gameState = GameState.game;
			scoreManager.addGamesPlayed ();
            // Every run starts in colour mode, the same mode ScoreManager reports at score 0.
            gameMode = GlobalDefine.GAMEMODE.COLOR_CHANGE;
            playerManager.Activate();
            menuPanel.SetActive(false);
            gameUI.SetActive(true);
            gameOverPanel.SetActive(false);
            soundManager.PlayMusicGame();
            btnColorChange.SetActive(true);
            btnFormChange.SetActive(false);
            GlobalDefine.Instance.ResetContinueCount();

            // Activate places the player 3 units above start; it bounces down and only starts
            // moving once it lands.
            easyEasing.MoveTo(playerManager.gameObject, easyEasing.Params(
                "easeType", "easeOutBounce",
                "position", playerManager.getStartPosition(),
                "duration", 0.5f,
                "onComplete", "OnPlayerBounceComplete",
                "onCompleteTarget", gameObject
                ));
        }
    }

	public void OnPlayerBounceComplete() {	//	event when the player cube done staging bounce move
		cameraManager.followPlayer ();
        playerMove();
    }

	public void playerMove() {	//	start player cube movement
		// wallTiles[0] is the tile under the player, so the target is wallTiles[1]; this needs at
		// least two tiles. The 0.7 height matches the player's start height.
		easyEasing.MoveTo(playerManager.gameObject, easyEasing.Params(
			"easeType", "Linear",
			"position", (wallTiles[1].transform.position + new Vector3(0f, 0.7f, 0f)), 
			"duration", actualPlayerSpeed,
			"onComplete", "OnPlayerMoveComplete", //   event when the player cube done movement
		    "onCompleteTarget", gameObject
		));
	}

	public void OnPlayerMoveComplete() {	//  event player cube move done
		// Once the state leaves game the move chain stops; ContinueGame restarts it through
		// playerMove.
		if (gameState == GameState.game) {
			// Dropping the tile behind keeps wallTiles[1] as the next target and lets the
			// generator refill.
			wallTiles [0].GetComponent<WallManager> ().AnimateWallOut ();
			wallTiles.RemoveAt (0);
			// Move time drops 0.01 s per 5 points (integer division). Example: playerSpeed 0.3 and
			// score 12 give 0.3 - 0.02 = 0.28 s. It stops at 0.16 s, just over the 0.15 s the
			// generator takes for each tile, so the moves never outrun the tiles laid ahead.
			actualPlayerSpeed = Math.Max(playerSpeed - (0.01f * (scoreManager.getScore () / 5)), 0.16f);
            //	start cube moving to the next tile
			playerMove ();
		}
	}

	public Color getColor(int color) {	//  get color value
		// The index is a COLOR cast to int, so colors needs an entry for each colour in use.
		return colors [color];
	}

	public Color getCheckedColor() {	//  get checked color value
		return checkGateColor;
	}

	public Color getPlayerFormColor() { //  get form color value
		return playerFormColor;
	}

	public void gameOver() {	//  event when the player cube made error
		gameState = GameState.over;
		soundManager.playMissSound ();
		soundManager.PlayMenuMusic ();
		// Field of view bounces from 40 down to 15; the game-over panel appears only when the
		// bounce ends.
		easyEasing.ValueTo (Camera.main.gameObject, easyEasing.Params(
			"easeType", "easeOutBounce",
			"from", 40.0f,
			"to", 15f,
			"duration", 1f,
			"onUpdate", "OnCameraBounceUpdate",
			"onUpdateTarget", gameObject,
			"onComplete", "OnCameraBounceComplete", //   event when camera bouncing done
			"onCompleteTarget", gameObject
		));
        // Continue is offered only while adContinue is above 0.
        if (GlobalDefine.Instance.adContinue > 0) {
            btnContinue.SetActive(true);
            btnNotContinue.SetActive(false);
        } else {
            btnContinue.SetActive(false);
            btnNotContinue.SetActive(true);
        }
    }

    void ContinueGame() {   //  play game continue
        gameState = GameState.game;
        menuPanel.SetActive(false);
        gameUI.SetActive(true);
        gameOverPanel.SetActive(false);
        soundManager.PlayMusicGame();
        playerMove();
        // Restores the field of view narrowed by the game-over bounce.
        Camera.main.fieldOfView = 40;
    }

    public void OnClickMoreGame() { //  URL link as game developer
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

    public void OnClickRanking() {  //  ranking 
        if (Social.localUser.authenticated) {
            Social.ShowLeaderboardUI();
        }
    }

    public void OnClickGameStart () { //  game start
        colorMode = true;
        OnPlayClicked();
    }

    public void OnClickGoogleLogin() {  //  Google login
		if (!Social.localUser.authenticated) {
			mWaitingForAuth = true;
			mStatusText = "Authenticating...";
			// The callback can come later; mWaitingForAuth stays true until it does.
			Social.localUser.Authenticate((bool success) => {
				mWaitingForAuth = false;
				if (success) {
					mStatusText = "Welcome " + Social.localUser.userName;
				} else {
					mStatusText = "Authentication failed.";
				}
			});
		} else {
			mStatusText = "Signing out.";
			((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
		}
	}

	public void OnCameraBounceUpdate(float value) {	//	event when camera is bouncing
		Camera.main.fieldOfView = value;
    }

	public void OnCameraBounceComplete() {	//	event when camera bouncing is done
		gameUI.SetActive (false);
		gameOverPanel.SetActive (true);
    }

	public void OnReplayClicked() {    //  retry button
        // When this returns false, the outcome is set here at once and Update carries it out on
        // the next frame.
        if (!AdMobManager.Instance.ShowInterstitialAd(GlobalDefine.GAMEOVER_TO_NEWGAME)) {
            GlobalDefine.Instance.TempGameOverToType(GlobalDefine.GAMEOVER_TO_NEWGAME);
            GlobalDefine.Instance.ContinueUse();
            GlobalDefine.Instance.gameOverToType = GlobalDefine.GAMEOVER_TO_NEWGAME;
        }
    }

    public void OnClickContinue() { //  Continue button
        if (!AdMobManager.Instance.ShowInterstitialAd(GlobalDefine.GAMEOVER_TO_CONTINUE)) {
            GlobalDefine.Instance.TempGameOverToType(GlobalDefine.GAMEOVER_TO_CONTINUE);
            GlobalDefine.Instance.ContinueUse();
            GlobalDefine.Instance.gameOverToType = GlobalDefine.GAMEOVER_TO_CONTINUE;
        }
	}

	public void OnClickColorChange() {	//	player color change
		// Steps through colors and wraps to the first after the last.
		actColor = (COLOR)(((int)actColor + 1) % colors.Length);
		playerManager.setPlayerColor (actColor);

	}

	public void OnClickFormChange() {	//	player form change
		// Cycles through three forms, wrapping back to the first.
		actForm = (FORM)(((int)actForm + 1) % 3);
		playerManager.setPlayerForm (actForm);
	}

	public bool getColorGame() {	//  current color mode
		return colorMode;
	}

	public GlobalDefine.GAMEMODE GetGameMode() {	//  current game mode
		return gameMode;
	}

    public void exitGame() {    //  game exit
        Application.Quit();
    }
}
