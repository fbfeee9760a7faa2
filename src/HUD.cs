using System;
using MyLibs;
using Script.Customize;
using Script.Popup;
using Script.Popup.Customize;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screens and popups over the game: customize, shop, challenges and the ball unlock popups.
/// </summary>
public class HUD : MonoBehaviour, IOVideoManageAdsGame
{
    public static HUD instance;

    [Header("Customize tab slide points")]
    public Transform pointStartLeft;
    public Transform pointEnd;
    public Transform pointStartRight;

    [Header("Customize")]
    [SerializeField] private GameObject customize;
    [SerializeField] private StarBallAddapter starBallAddapter;
    [SerializeField] private MissionBallAddapter missionBallAddapter;
    [SerializeField] private VideoBallAddapter videoBallAddapter;

    [Header("Shop")]
    [SerializeField] private GameObject shop;

    [Header("Challenges")]
    [SerializeField] private GameObject challenges;
    /// <summary>
    /// Row i shows Database.itemChallengesDatas[i]; row 0 is the daily one.
    /// </summary>
    [SerializeField] private ItemChallenge[] itemChallenges;

    [Header("Popup new ball unlocked")]
    [SerializeField] private GameObject popupNewBallUnlocked;
    [SerializeField] private Image imageNewBallUnlocked;
    [SerializeField] private Text textNewBallUnlocked;

    [Header("Popup unlock ball success")]
    [SerializeField] private GameObject popupUnlockBallSuccess;
    [SerializeField] private Image imageUnlockBallSuccess;

    [Header("Popup unlock mission ball")]
    [SerializeField] private GameObject popupUnlockMissionBall;
    [SerializeField] private Image imageUnlockMissionBall;
    [SerializeField] private Text textUnlockMissionBallMessage;
    [SerializeField] private Text textUnlockMissionBallPrice;

    [Header("Popup unlock video ball")]
    [SerializeField] private GameObject popupUnlockVideo;
    [SerializeField] private Image imageUnlockVideo;
    [SerializeField] private Text textUnlockVideoProcess;

    [Header("Popup message challenge")]
    [SerializeField] private GameObject popupMessageChallenge;
    [SerializeField] private Text textMessageChallenge;

    private CallBack callBackUnlockBallSuccess;
    private GameObject itemMissionBall;
    private Action<ItemMissionBall> callBackUnlockMissionBall;
    private GameObject itemVideoBall;
    private Action<GameObject> callBackVideoWatched;
    private Action<GameObject> callBackVideoUnlocked;
    private Action<GameObject> callBackVideoClosed;

    private void Awake()
    {
        instance = this;
    }

    #region Customize
    public void ShowCustomize()
    {
        customize.SetActive(true);
        starBallAddapter.Refresh();
        missionBallAddapter.Refresh();
        videoBallAddapter.Refresh();
        ManageCustomize.instance.RefreshStar();
    }

    public void HideCustomize()
    {
        customize.SetActive(false);
    }
    #endregion

    #region Shop
    public void ShowShop(PopupSetting.SHOW_POPUP_FROM showPopupFrom)
    {
        shop.SetActive(true);
    }

    public void HideShop()
    {
        shop.SetActive(false);
    }
    #endregion

    #region Challenges
    public void ShowChallenges()
    {
        challenges.SetActive(true);
        for (int i = 0; i < itemChallenges.Length; i++)
        {
            itemChallenges[i].Index = i;
            itemChallenges[i].UpdateInfo();
        }
    }

    public void HideChallenges()
    {
        challenges.SetActive(false);
    }

    public void ShowPopupMessageChallenge(int index)
    {
        textMessageChallenge.text = Database.instance.itemChallengesDatas[index].description;
        popupMessageChallenge.SetActive(true);
    }

    public void OnClickCloseMessageChallenge()
    {
        popupMessageChallenge.SetActive(false);
    }
    #endregion

    #region New ball unlocked
    /// <summary>
    /// Mission slot i is ball 15 + i of the shared ball list.
    /// </summary>
    public void ShowPopupNewBallUnlocked(int missionSlot)
    {
        imageNewBallUnlocked.sprite = ConfigCurrentBallData.Instance.listCurrentBallData[15 + missionSlot].sprite;
        textNewBallUnlocked.text = Database.instance.listMissionBallData[missionSlot].message;
        popupNewBallUnlocked.SetActive(true);
        SoundManager.instance.Play_Ev_Shop_Unlocked_Appear();
    }

    public void OnClickCloseNewBallUnlocked()
    {
        popupNewBallUnlocked.SetActive(false);
    }
    #endregion

    #region Unlock ball success
    public void ShowUnlockBallSuccess(Sprite sprite, int index, CallBack callBack)
    {
        callBackUnlockBallSuccess = callBack;
        imageUnlockBallSuccess.sprite = sprite;
        popupUnlockBallSuccess.SetActive(true);
    }

    public void OnClickCloseUnlockBallSuccess()
    {
        popupUnlockBallSuccess.SetActive(false);
        callBackUnlockBallSuccess();
    }
    #endregion

    #region Unlock mission ball
    public void ShowUnlockMissionBall(GameObject item, Sprite sprite, Action<ItemMissionBall> callBack)
    {
        itemMissionBall = item;
        callBackUnlockMissionBall = callBack;
        MissionBallData data = item.GetComponent<ItemMissionBall>().missionBallData;
        imageUnlockMissionBall.sprite = sprite;
        textUnlockMissionBallMessage.text = data.message;
        textUnlockMissionBallPrice.text = data.priceStar.ToString();
        popupUnlockMissionBall.SetActive(true);
    }

    /// <summary>
    /// Buys the ball for its star price; too few stars hands null back and opens the shop.
    /// </summary>
    public void OnClickBuyMissionBall()
    {
        ItemMissionBall item = itemMissionBall.GetComponent<ItemMissionBall>();
        int price = item.missionBallData.priceStar;
        if (GameController.instance.Star >= price)
        {
            GameController.instance.UpdateStar(-price, true);
            ManageCustomize.instance.RefreshStar();
            popupUnlockMissionBall.SetActive(false);
            callBackUnlockMissionBall(item);
        }
        else
        {
            callBackUnlockMissionBall(null);
            ShowShop(PopupSetting.SHOW_POPUP_FROM.FROM_INGAME);
        }
    }

    public void OnClickCloseUnlockMissionBall()
    {
        popupUnlockMissionBall.SetActive(false);
    }
    #endregion

    #region Unlock video ball
    public void ShowUnlockVideo(GameObject item, Action<GameObject> watched, Action<GameObject> unlocked, Action<GameObject> closed)
    {
        itemVideoBall = item;
        callBackVideoWatched = watched;
        callBackVideoUnlocked = unlocked;
        callBackVideoClosed = closed;
        ItemVideoBall itemVideo = item.GetComponent<ItemVideoBall>();
        imageUnlockVideo.sprite = itemVideo.CurrentBallData.sprite;
        textUnlockVideoProcess.text = itemVideo.videoBallData.currentVideo + "/" + itemVideo.videoBallData.REQUEST_VIDEO;
        popupUnlockVideo.SetActive(true);
    }

    public void OnClickWatchVideo()
    {
        ManageAdsGame.instance.SetVideoManageAdsGame(this);
        ManageAdsGame.instance.ShowVideo();
    }

    public void OnClickCloseUnlockVideo()
    {
        popupUnlockVideo.SetActive(false);
        callBackVideoClosed(itemVideoBall);
    }

    /// <summary>
    /// Each rewarded video counts one; at REQUEST_VIDEO the ball opens and the popup closes.
    /// </summary>
    public void OnShowVideoCompleted(bool isReward)
    {
        if (!isReward)
        {
            return;
        }
        VideoBallData data = itemVideoBall.GetComponent<ItemVideoBall>().videoBallData;
        data.currentVideo++;
        if (data.currentVideo >= data.REQUEST_VIDEO)
        {
            data.isOpen = true;
        }
        textUnlockVideoProcess.text = data.currentVideo + "/" + data.REQUEST_VIDEO;
        callBackVideoWatched(itemVideoBall);
        if (data.isOpen)
        {
            popupUnlockVideo.SetActive(false);
            callBackVideoUnlocked(itemVideoBall);
        }
    }

    public void OnShowVideoFailed()
    {
    }
    #endregion
}
