/*
 * Keeps game-wide state in one lazily created shared instance: mode values, the game-over
 * destination and continues left. A destination is staged with TempGameOverToType and only applied
 * when SetGameOverToType copies it over.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalDefine
{
	public enum GAMEMODE
	{
		NONE = 0,
		COLOR_CHANGE,
		FORM_CHANGE,
		DUAL_CHANGE
	};
	public const int GAMEOVER_TO_NONE = 0;
	public const int GAMEOVER_TO_NEWGAME = 1;
	public const int GAMEOVER_TO_CONTINUE = 2;
	public const int GAME_CONTINUE = 2;

	public int gameOverToType = GAMEOVER_TO_NONE;
	public int gameOverToTypeTemp = GAMEOVER_TO_NONE;

	public int formChangeMode_FormColor = 0;	//0=３つまで、　１＝４つ以上.FromChangeモードで場に出現するブロックの種類

	public int pointerId;

	// Private static instance
	private static GlobalDefine _instance = null;

	// Static instance
	public static GlobalDefine Instance
	{
		get {
			if (_instance == null)
				_instance = new GlobalDefine();
			return _instance;
		}
	}

	// Init
	public void Init()
	{
	}

	/// <summary>
	/// Continues left, starting at two; ContinueUse takes one and ResetContinueCount restores two.
	/// </summary>
	public int adContinue = GAME_CONTINUE;
	public void ResetContinueCount()
	{
		adContinue = GAME_CONTINUE;
	}

	public void TempGameOverToType(int type)
	{
		gameOverToTypeTemp = type;
	}

	public void SetGameOverToType()
	{
		gameOverToType = gameOverToTypeTemp;
	}

	public void ContinueUse()
	{
		adContinue--;
	}
}
