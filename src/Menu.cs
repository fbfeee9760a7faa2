using System;
using Script.Customize;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Star counters of the top banner: one shown in the menu, one during a round.
/// </summary>
[Serializable]
public class TopBanner
{
    public Text starTextMenu;
    public Text starTextIngame;
}

/// <summary>
/// Main menu. The intro is a chain: each element's animation callback starts the next one
/// (title, mode buttons, ball preview, bottom banner, free gift). A mode button ends them, and its
/// end callback hides the menu and starts a round.
/// </summary>
public class Menu : MonoBehaviour
{
    public static Menu instance;

    public TopBanner topbanner = new TopBanner();

    [SerializeField] private GameObject menu;
    /// <summary>
    /// Holds the title's IUIAnim (TittleAnim or MenuBtnAnim).
    /// </summary>
    [SerializeField] private GameObject tittle;
    [SerializeField] private TapModeButtomAnim tapModeButtomAnim;
    [SerializeField] private DragModeButtomAnim dragModeButtomAnim;
    [SerializeField] private BallUIAnim ballUIAnim;
    [SerializeField] private BottomBanner bottomBanner;
    /// <summary>
    /// The particle prefab held by the "BallParticle" pool.
    /// </summary>
    [SerializeField] private GameObject ballParticle;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        ShowMenu();
    }

    public void ShowMenu()
    {
        menu.SetActive(true);
        topbanner.starTextMenu.text = GameController.instance.Star.ToString();
        // GAMEPLAY means "in the menu" (particleAttractorLinear reads it so).
        Main.instance.GameState = GameState.GAMEPLAY;
        tittle.GetComponent<IUIAnim>().RunShowAnim();
        SoundManager.instance.PlayBackgroundMenu();
    }

    public void OnClickTapMode()
    {
        EndMenu(MyFirebase.START_TAB_MODE, tapModeButtomAnim.RunEndAnim);
    }

    public void OnClickDragMode()
    {
        EndMenu(MyFirebase.START_DRAG_MODE, dragModeButtomAnim.RunEndAnim);
    }

    // Logs the chosen mode and runs the end animations; the mode button's end starts the round.
    private void EndMenu(string modeEvent, Action runModeEndAnim)
    {
        MyFirebase.instance.SendLogEvent(modeEvent);
        SoundManager.instance.StopBackgroundMenu();
        tittle.GetComponent<IUIAnim>().RunEndAnim();
        runModeEndAnim();
        ballUIAnim.RunEndAnim();
        bottomBanner.RunEndAnim();
    }

    #region Animation callbacks
    public void OnTittleAnimShowCompleted()
    {
        tapModeButtomAnim.RunShowAnim();
        dragModeButtomAnim.RunShowAnim();
    }

    public void OnDragModeBtnAnimShowEvent()
    {
        Sprite sprite = ConfigCurrentBallData.Instance.listCurrentBallData[Database.instance.indexCurrentBallActive].sprite;
        ballUIAnim.OnChangedBall(sprite, ballParticle, true);
        ballUIAnim.RunShowAnim();
    }

    public void OnBallUIAnimShowEvent()
    {
        bottomBanner.RunShowAnim();
    }

    public void OnBottomBannerAnimShowEvent()
    {
        FreeGiftManager.instance.RunShowAnim();
    }

    public void OnTittleEndAnimCompleted()
    {
    }

    public void OnBallUIAnimEndCompleted()
    {
    }

    // Only the chosen mode button runs its end animation, so one of these starts the round.
    public void OnTapModeEndAnimCompleted()
    {
        menu.SetActive(false);
        GameController.instance.OnResetGame();
    }

    public void OnDragModeEndAnimCompleted()
    {
        menu.SetActive(false);
        GameController.instance.OnResetGame();
    }
    #endregion
}
