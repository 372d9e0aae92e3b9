/*
 * Keeps the run's score in memory and stores the hi-score, games played and gem count in
 * PlayerPrefs. It also picks the game mode from the current score. GameManager reads these values
 * every frame for display and calls clearScore, addScore and addGamesPlayed as runs start,
 * continue and end.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    private int score;
    private int gems;

    /// <summary>
    /// These thresholds are checked after each increment. Scores 1–2 give COLOR_CHANGE, 3–5 give
    /// FORM_CHANGE, and 6 or more give DUAL_CHANGE; for example, the fourth point gives score 4,
    /// which is FORM_CHANGE.
    /// </summary>
    public const int GAME_FORM_MODE_CHANGE_SCORE = 3;
    public const int GAME_DUAL_MODE_CHANGE_SCORE = 6;

    private GlobalDefine.GAMEMODE gameMode;

    void Start() {
        // Seeds the missing keys with 0 so that later GetInt calls and additions start from a
        // known value.
        if (!PlayerPrefs.HasKey("HiScore")) { //  initilize valuse
            PlayerPrefs.SetInt("HiScore", 0);
        }
		if (!PlayerPrefs.HasKey ("GamesPlayed")) {
			PlayerPrefs.SetInt ("GamesPlayed", 0);
		}
        if (!PlayerPrefs.HasKey("GemsCollected")) {
            PlayerPrefs.SetInt("GemsCollected", 0);
        }
        score = 0;
        gameMode = GlobalDefine.GAMEMODE.COLOR_CHANGE;
        gems = PlayerPrefs.GetInt("GemsCollected");
    }

    /// <summary>
    /// Resets only the in-memory run; the stored hi-score, games played and gems are left
    /// unchanged.
    /// </summary>
    public void clearScore() {
        score = 0;
        gameMode = GlobalDefine.GAMEMODE.COLOR_CHANGE;
    }

    public int getHiScore() { //  get hi-score
        return PlayerPrefs.GetInt("HiScore");
    }
    
    /// <summary>
    /// This reads PlayerPrefs, not the gems field. The two stay equal because each method that
    /// changes gems also writes the key.
    /// </summary>
    public int getGemsCollected() { //  get gems quantity
        return PlayerPrefs.GetInt("GemsCollected");
    }

    public void killGems() { //  データ抹消
        PlayerPrefs.SetInt("GemsCollected", 0);
        gems = 0;
    }

    public int getScore() { //  get score
        return score;
    }

	public GlobalDefine.GAMEMODE GetGameMode() { //  get game mode
        return gameMode;
    }

	public int getGamesPlayed() { //  get number of games played
		return PlayerPrefs.GetInt ("GamesPlayed");
	}

	public void addGamesPlayed() { //  add games played
		int GamesPlayed = PlayerPrefs.GetInt ("GamesPlayed");
		PlayerPrefs.SetInt ("GamesPlayed", GamesPlayed + 1);
	}

    public void addScore() { //  add score
        score = score + 1;
        // The hi-score is saved as soon as it is passed, so a run that ends in game over still
        // keeps it.
        if (score > PlayerPrefs.GetInt("HiScore")) { //  set hi-score
            PlayerPrefs.SetInt("HiScore", score);
        }
        if (score < GAME_FORM_MODE_CHANGE_SCORE) { //  チェックゲートモードの取得
            gameMode = GlobalDefine.GAMEMODE.COLOR_CHANGE;
        } else if (score < GAME_DUAL_MODE_CHANGE_SCORE) {
            gameMode = GlobalDefine.GAMEMODE.FORM_CHANGE;
        } else {
            gameMode = GlobalDefine.GAMEMODE.DUAL_CHANGE;
        }
    }

    public void addGems() { //  add gems value
        gems = gems + 1;
        PlayerPrefs.SetInt("GemsCollected", gems);
    }

    /// <summary>
    /// If value is greater than the balance, it returns false and changes nothing.
    /// </summary>
    public bool useGems(int value) { //  substruct gems
        if (gems >= value) {
            gems = gems - value;
            PlayerPrefs.SetInt("GemsCollected", gems);
            return true;
        }
        return false;
    }
}
