/*
 * Manages a free-gift button that unlocks GameConfig.Instance.TimeToGetFreeGift seconds after the
 * last claim; the claim time is kept in PlayerPrefs as a DateTime binary string. RunShowAnim moves
 * the button to pivotPos. Once the move ends, it either enables the button with a DOTween loop or
 * starts a countdown coroutine. A click freezes time and shows a rewarded video with this object
 * as the callback. A reward saves a new claim time, restarts the countdown and grants stars, while
 * a failure restores time and the button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MyLibs;
using System;
using Script.Popup;

public class FreeGiftManager : MonoBehaviour, IOVideoManageAdsGame
{
    private const string FreeGiftKey = "FreeGift";
    private const string LoopAnim = "Loop";
    private const string IdleAnim = "Idle";
    private const string TweenID = "FreeGiftTweenID";
    public static FreeGiftManager instance;
    [SerializeField] private Text timeText;
    [SerializeField] private Button freegiftButton;
    [SerializeField] private Image image;
    [SerializeField] private Color activeColor;
    [SerializeField] private Color inactiveColor;
    [SerializeField] private RectTransform pivotPos;
    bool isFreeGift;
    Vector2 originAnchoredPosition;
    IEnumerator IEUpdateTimeRun;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Counts elapsed time with Time.deltaTime and shows the remaining whole seconds as HH:MM:SS.
    /// For example, a target of 3725 with 5.4 s elapsed shows 01:02:00. Because deltaTime is
    /// scaled, the countdown halts while Time.timeScale is 0.
    /// </summary>
    IEnumerator IEUpdateTime(int targetTime)
    {
        image.color = inactiveColor;
        float current = 0;
        timeText.gameObject.SetActive(true);
        while (current <= targetTime)
        {
            TimeSpan time = TimeSpan.FromSeconds(targetTime - (int)current);
            timeText.text = time.Hours.ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00"); 
            current += Time.deltaTime;
            yield return null;
        }
        freegiftButton.interactable = true;
        timeText.text = "00:00:00";
        timeText.gameObject.SetActive(false);
        image.color = activeColor;
        RunLoopAnim();
    }

    private void RunLoopAnim()
    {
        DOTween.Play(TweenID);
    }

    /// <summary>
    /// Pausing the tween leaves the button wherever the loop stopped it, so the anchored position
    /// saved in RunShowAnim's move callback is put back.
    /// </summary>
    private void RunIdleAnim()
    {
        DOTween.Pause(TweenID);
        freegiftButton.GetComponent<RectTransform>().anchoredPosition = originAnchoredPosition;
    }

    public void RunShowAnim()
    {
        DateTime currentTime = DateTime.Now;
        long lastClaim = 0;
        if (PlayerPrefs.HasKey(FreeGiftKey))
        {
            lastClaim = Convert.ToInt64(PlayerPrefs.GetString(FreeGiftKey));
        }
        else
        {

            // With no saved claim, the current time is stored as the claim, so a first launch
            // starts a full wait and does not offer the gift at once.
            SaveFreeGift();
            lastClaim = Convert.ToInt64(PlayerPrefs.GetString(FreeGiftKey));
        }
        int second = (int)(currentTime - DateTime.FromBinary(lastClaim)).TotalSeconds;
        if (second >= GameConfig.Instance.TimeToGetFreeGift)
        {
            freegiftButton.interactable = true;
            isFreeGift = true;

            timeText.text = "00:00:00";
            timeText.gameObject.SetActive(false);
            image.color = activeColor;
        }
        else
        {
            freegiftButton.interactable = false;
            isFreeGift = true;
            timeText.gameObject.SetActive(true);
        }
        // The check is repeated with fresh values after the 0.5 s move. The countdown therefore
        // starts from when the button arrives, and originAnchoredPosition is captured only at that
        // point.
        freegiftButton.transform.DOMove(pivotPos.position, 0.5f).OnComplete(() =>
        {
            originAnchoredPosition = freegiftButton.GetComponent<RectTransform>().anchoredPosition;
            currentTime = DateTime.Now;
            lastClaim = 0;
            if (PlayerPrefs.HasKey(FreeGiftKey))
            {
                lastClaim = Convert.ToInt64(PlayerPrefs.GetString(FreeGiftKey));
            }
            else
            {

                SaveFreeGift();
                lastClaim = Convert.ToInt64(PlayerPrefs.GetString(FreeGiftKey));
            }
            second = (int)(currentTime - DateTime.FromBinary(lastClaim)).TotalSeconds;
            if (second >= GameConfig.Instance.TimeToGetFreeGift)
            {
                freegiftButton.interactable = true;
                isFreeGift = true;

                timeText.text = "00:00:00";
                image.color = activeColor;
                RunLoopAnim();
            }
            else
            {
                freegiftButton.interactable = false;
                isFreeGift = true;
                // Only the time still left is counted down: for example, a 300 s wait with 100 s
                // elapsed gives 200 s.
                StartCoroutine(IEUpdateTime(GameConfig.Instance.TimeToGetFreeGift - second));
            }
        });
    }

    public void OnFreeGiftClick()
    {
        // Off before the video, as a failed one may answer at once and turn it back on.
        freegiftButton.interactable = false;
        if (isFreeGift)
        {
            // Time is frozen while the video plays; both completion paths set it back to 1.
            Time.timeScale = 0;
            ManageAdsGame.instance.SetVideoManageAdsGame(this);
            ManageAdsGame.instance.ShowVideo();
        }
    }


    /// <summary>
    /// Stores DateTime.Now as a binary long in string form, which RunShowAnim parses back with
    /// Convert.ToInt64 and DateTime.FromBinary.
    /// </summary>
    public void SaveFreeGift()
    {
        PlayerPrefs.SetString(FreeGiftKey, DateTime.Now.ToBinary().ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A video without reward counts as failed. The claim time is saved before the countdown
    /// starts, so a restart keeps the wait. The star animation starts from the old total before
    /// UpdateStar adds the reward.
    /// </summary>
    public void OnShowVideoCompleted(bool isReward)
    {
        if (!isReward)
        {
            OnShowVideoFailed();
            return;
        }
        Time.timeScale = 1;
        SaveFreeGift();
        RunIdleAnim();
        IEUpdateTimeRun = IEUpdateTime(GameConfig.Instance.TimeToGetFreeGift);
        StartCoroutine(IEUpdateTimeRun);
        AninStar.instance.ShowAninStar(Menu.instance.topbanner.starTextMenu.gameObject, Menu.instance.topbanner.starTextMenu, GameController.instance.Star, GameConfig.Instance.STAR_VIDEO_FREE_GIFT);
        GameController.instance.UpdateStar(GameConfig.Instance.STAR_VIDEO_FREE_GIFT, true);
    }

    public void OnShowVideoFailed()
    {
        Time.timeScale = 1;
        // The gift is still due, so it can be claimed again.
        freegiftButton.interactable = true;
    }
}
