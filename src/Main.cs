/*
 * Persistent singleton holding the current jump kind, game mode and game state, with the mode
 * restored from PlayerPrefs on Awake.
 */
using UnityEngine;
using Script;
using Script.Popup;
using UnityEngine.UI;

public class Main : MonoBehaviour {
	public const string GAME_MODE_SAVE = "GAME_MODE_SAVE";
	public static Main instance;


	public CameraExchange cameraExchange;

	public Transform starInGamePos;
	private JumpKind jumpKind;
	private GameMode gameMode = GameMode.Normal;
	private GameState gameState;

    #region PROPERTIES

    public JumpKind JumpKind
    {
        get
        {
			return jumpKind;
        }
		set
        {
			jumpKind = value;
        }
    }

	public GameMode GameMode
    {
		get
        {
			return gameMode;
        }
		set
        {
			gameMode = value;
        }
    }

	public GameState GameState
    {
		get
        {
			return gameState;
        }
		set
        {
			gameState = value;
        }
    }
    #endregion

    void Awake()
    {
        // The first Main becomes instance; any later one destroys its own GameObject.
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }


		#region Load Data
		// Falls back to GameMode.Normal when nothing is saved under GAME_MODE_SAVE.
		gameMode = (GameMode)PlayerPrefs.GetInt(GAME_MODE_SAVE, (int)GameMode.Normal);

		DontDestroyOnLoad(gameObject);
        #endregion
    }

    public void ShakeStarInGame()
    {
        // Plays the scale click tween on the in-game star marker with no completion callback.
        MyTween.AninButtonClickScaleUpToDown(starInGamePos.gameObject, null);
    }
}
