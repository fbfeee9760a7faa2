/*
 * Drives the end-of-round screen: Show fills it from a Data object, picks the ball sprite, decides
 * whether the bonus-video button appears and plays the show animation. The isAnimRunning flag, set
 * by OnShowAnimStart and cleared by OnShowAnimCompleted, blocks the replay, home and video taps
 * while that animation runs. A watched video reports back through the ads interface, where a
 * rewarded result starts the wait timer, hides the button and grants stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : IFrame, MyLibs.IOVideoManageAdsGame
{
    private const string ShowAnim = "Show";
    private const string LoopAnim = "Loop";
    private const string TAG = "GameOver";

    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text bestScoreText;
    [SerializeField]
    private Animator anim;

    [SerializeField] private Image ballAvatar;
    [SerializeField] private GameObject buttonWatchVideoAds;

    /// <summary>
    /// True between OnShowAnimStart and OnShowAnimCompleted; the leaderboard and rate handlers do
    /// not check it.
    /// </summary>
    private bool isAnimRunning = false;

    private void UpdateUI(Data data)
    {
        var index = Script.Customize.Database.instance.indexCurrentBallActive;
        DEBUG.Log("OnChangedBall", "Database.instance.indexCurrentBallActive = " + Script.Customize.Database.instance.indexCurrentBallActive);
        // The index is bounded only from above: with five entries, index 4 passes, while 7 logs an
        // error and leaves the previous avatar sprite in place.
        if (index <= ConfigCurrentBallData.Instance.listCurrentBallData.Length - 1)
        {
            var sprite = ConfigCurrentBallData.Instance.listCurrentBallData[index].sprite;
            // An entry with no sprite falls back to the sprite of entry 0.
            if (sprite == null)
            {
                index = 0;
                sprite = ConfigCurrentBallData.Instance.listCurrentBallData[index].sprite;
            }
            ballAvatar.sprite = sprite;
        }
        else
        {
            Debug.LogError("Index Current ball failed");
        }

        scoreText.text = data.score;
        bestScoreText.text = data.bestScore;
        // The bonus button reflects video readiness and the wait after the last bonus video only at
        // the moment the screen is shown.
        if (ManageAdsGame.instance.IsVideoReady() && Script.TimeVideoAds.instance.IsShowButtonWatchVideo())
        {
            SetActiveButtonWatchVideo(true);
        }
        else
        {
            SetActiveButtonWatchVideo(false);
        }
        RunShowAnim();
    }

    public override void Show(object data, bool animated)
    {
        base.Show(data, animated);
        // base.Show activates the object before UpdateUI plays the animator; data must be a Data
        // instance, and a null data throws at data.score.
        UpdateUI((Data)data);
    }

    public void OnTapToRePlay()
    {
        if (isAnimRunning)
        {
            return;
        }
        GameController.instance.OnResetGame();
        Dismiss(true);
    }

    public void OnClickWatchVideo()
    {
        if (isAnimRunning)
        {
            return;
        }

        // Registers this screen as the receiver of the video result before the video is requested.
        ManageAdsGame.instance.SetVideoManageAdsGame(this);
        ManageAdsGame.instance.ShowVideo();
    }

    public void OnClickLeaderBoard()
    {
        MyLeaderboard.LeaderboardManager.instance.OnShowLeaderBoard(true);
    }

    public void OnClickHome()
    {
        if (isAnimRunning)
        {
            return;
        }
        Menu.instance.ShowMenu();
        Dismiss(true);
    }

    public void OnClickRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void RunShowAnim()
    {
        anim.Play(ShowAnim);
    }

    public void OnShowAnimCompleted()
    {
        isAnimRunning = false;
        anim.Play(LoopAnim);
    }

    public void OnShowAnimStart()
    {
        isAnimRunning = true;
    }

    public class Data
    {
        public string score;
        public string bestScore;
    }

    public void OnShowVideoCompleted(bool isReward)
    {
        // An unrewarded result leaves the button and the timer as they were.
        if (isReward == false)
        {
            return;
        }
        Script.TimeVideoAds.instance.StartTimeVideo();
        // The button is hidden at once rather than waiting for the next Show to reevaluate it.
        SetActiveButtonWatchVideo(false);
        Script.Popup.AninStar.instance.ShowAninStar(Menu.instance.topbanner.starTextIngame.gameObject,
           Menu.instance.topbanner.starTextIngame, GameController.instance.Star, GameConfig.Instance.STAR_VIDEO_REWARDED);
        GameController.instance.UpdateStar(GameConfig.Instance.STAR_VIDEO_REWARDED, false);
    }

    public void OnShowVideoFailed()
    {
    }

    private void SetActiveButtonWatchVideo(bool isActive)
    {
        // Only the button's own Image is disabled rather than the whole object, and the same flag
        // is passed to Utillib.SetActiveChild.
        buttonWatchVideoAds.GetComponent<Image>().enabled = isActive;
        Script.Util.Utillib.SetActiveChild(buttonWatchVideoAds, isActive);
    }
}
