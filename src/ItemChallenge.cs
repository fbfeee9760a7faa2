/*
 * A challenge list entry that shows one challenge's progress from Database.itemChallengesDatas,
 * chosen by index, and lets the player reset it by watching a rewarded video. Index 0 is the daily
 * active challenge: its completed flag and start time live in PlayerPrefs, and while
 * GameConfig.TimeToActiveChallengeDaily seconds have not passed it runs a countdown coroutine that
 * clears those keys and redraws when done. OnRefreshClick registers this object with ManageAdsGame
 * before showing the video, so OnShowVideoCompleted is called back here and resets the data before
 * UpdateInfo redraws. isClickItem decides whether a tap opens the challenge popup.
 */
using System;
using System.Collections;
using DG.Tweening;
using MyLibs;
using Script.Customize;
using UnityEngine;
using UnityEngine.UI;

public class ItemChallenge : MonoBehaviour, IOVideoManageAdsGame
{
	[SerializeField]
	private GameObject btnRefresh;

	[SerializeField]
	private Text txtTimeDaily;

	[SerializeField]
	private GameObject txtRefreshIn;

	[SerializeField]
	private Text txtProgessbar;

	[SerializeField]
	private Image progessbar;

	[SerializeField]
	private Text txtStar;

	/// <summary>
	/// Position in Database.itemChallengesDatas; 0 routes UpdateInfo to the PlayerPrefs-based daily
	/// active logic.
	/// </summary>
	private int index;

	/// <summary>
	/// False whenever the refresh button is shown, so OnItemClick ignores taps on a finished or
	/// cooling-down challenge.
	/// </summary>
	private bool isClickItem = true;

	/// <summary>
	/// Kept so a running countdown can be stopped before a new one starts or when a reward resets
	/// the daily challenge.
	/// </summary>
	private IEnumerator iEUpdateTimeDailyActive;

	private const string TAG = "DAILY_ACTIVE ";

	public const string KEY_CHALLENGE_DAILY_ACTIVE_COMPLETED = "KEY_CHALLENGE_DAILY_ACTIVE_COMPLETED";

	public int isChallengeDailyActiveCompleted;

	/// <summary>
	/// Holds the cooldown start as a DateTime.ToBinary() value written as a string.
	/// </summary>
	public const string KEY_SAVE_TIME_START = "KEY_SAVE_TIME_START";

	public GameObject BtnRefresh
	{
		get
		{
			return btnRefresh;
		}
		set
		{
			btnRefresh = value;
		}
	}

	public Text TxtTimeDaily
	{
		get
		{
			return txtTimeDaily;
		}
		set
		{
			txtTimeDaily = value;
		}
	}

	public GameObject TxtRefreshIn
	{
		get
		{
			return txtRefreshIn;
		}
		set
		{
			txtRefreshIn = value;
		}
	}

	public Text TxtProgessbar
	{
		get
		{
			return txtProgessbar;
		}
		set
		{
			txtProgessbar = value;
		}
	}

	public Image Progessbar
	{
		get
		{
			return progessbar;
		}
		set
		{
			progessbar = value;
		}
	}

	public Text TxtStar
	{
		get
		{
			return txtStar;
		}
		set
		{
			txtStar = value;
		}
	}

	public int Index
	{
		get
		{
			return index;
		}
		set
		{
			index = value;
		}
	}

	public void OnRefreshClick()
	{
		SoundManager.instance.Play_Button_Click();
		// The listener is set before ShowVideo so the ad result comes back to this entry.
		MyTween.AninButtonClickScaleUpToDown(btnRefresh, delegate
		{
			ManageAdsGame.instance.SetVideoManageAdsGame(this);
			ManageAdsGame.instance.ShowVideo();
		});
	}

	/// <summary>
	/// Called after a video; only a rewarded one resets this challenge.
	/// </summary>
	public void OnShowVideoCompleted(bool isReward)
	{
		if (!isReward)
		{
			return;
		}
		Database.instance.ResetChallengeData(index);
		if (index == 0)
		{
			// Stopping the old countdown first keeps it from later calling ResetDailyActive and
			// UpdateInfo a second time.
			if (iEUpdateTimeDailyActive != null)
			{
				StopCoroutine(iEUpdateTimeDailyActive);
			}
			ResetDailyActive();
		}
		UpdateInfo();
	}

	public void OnShowVideoFailed()
	{
	}

	public void UpdateInfo()
	{
		if (index == 0)
		{
			UpdateInfoDailyActive();
			return;
		}
		int currentProcess = Database.instance.itemChallengesDatas[index].currentProcess;
		int totalProcess = Database.instance.itemChallengesDatas[index].TOTAL_PROCESS;
		TxtProgessbar.text = currentProcess + "/" + totalProcess;
		// Once progress reaches the total, the refresh button appears and item taps are blocked.
		if (currentProcess >= totalProcess)
		{
			BtnRefresh.SetActive(true);
			isClickItem = false;
		}
		else
		{
			BtnRefresh.SetActive(false);
			isClickItem = true;
		}
		// Example: 3 of 5 gives 0.6, tweened over one second.
		float fillAmount = (float)currentProcess / totalProcess;
		Progessbar.DOFillAmount(fillAmount, 1f);
		int levelCount = Database.instance.itemChallengesDatas[index].itemLevelChallengesDatas.Length;
		// Shows the star reward of the level at currentProcess; past the last level it clamps,
		// e.g. with 5 levels and progress 5 it uses level 4, so each challenge needs at least one
		// level.
		if (currentProcess < levelCount)
		{
			TxtStar.text = Database.instance.itemChallengesDatas[index].itemLevelChallengesDatas[currentProcess].resultStar.ToString();
		}
		else
		{
			TxtStar.text = Database.instance.itemChallengesDatas[index].itemLevelChallengesDatas[levelCount - 1].resultStar.ToString();
		}
	}

	public void OnItemClick()
	{
		if (isClickItem)
		{
			SoundManager.instance.Play_Button_Click();
			MyTween.AninButtonClickScaleUpToDown(gameObject, delegate
			{
				HUD.instance.ShowPopupMessageChallenge(index);
			});
		}
	}

	private void UpdateInfoDailyActive()
	{
		// When every challenge ball is open, the daily entry hides itself.
		if (Database.instance.IsOpenAllChallengeBall())
		{
			gameObject.SetActive(false);
			return;
		}
		isChallengeDailyActiveCompleted = PlayerPrefs.GetInt(KEY_CHALLENGE_DAILY_ACTIVE_COMPLETED, 0);
		DEBUG.Log(TAG, "UpdateInfoDailyActive isChallengeDailyActiveCompleted = " + isChallengeDailyActiveCompleted);
		if (isChallengeDailyActiveCompleted == 1)
		{
			DateTime now = DateTime.Now;
			long timeStartBinary;
			// With no saved start, now is stored as the start, so elapsed time is 0 and the full
			// cooldown shows.
			if (PlayerPrefs.HasKey(KEY_SAVE_TIME_START))
			{
				timeStartBinary = Convert.ToInt64(PlayerPrefs.GetString(KEY_SAVE_TIME_START));
			}
			else
			{
				PlayerPrefs.SetString(KEY_SAVE_TIME_START, DateTime.Now.ToBinary().ToString());
				PlayerPrefs.Save();
				timeStartBinary = Convert.ToInt64(PlayerPrefs.GetString(KEY_SAVE_TIME_START));
			}
			// Example: a cooldown of 86400 seconds with 3600 elapsed gives 82800, shown as
			// 23:00:00.
			int elapsedSeconds = (int)(now - DateTime.FromBinary(timeStartBinary)).TotalSeconds;
			float timeTarget = GameConfig.Instance.TimeToActiveChallengeDaily - elapsedSeconds;
			DEBUG.Log(TAG, "timeTarget = " + timeTarget);
			if (iEUpdateTimeDailyActive != null)
			{
				StopCoroutine(iEUpdateTimeDailyActive);
			}
			iEUpdateTimeDailyActive = IEUpdateTimeDailyActive(timeTarget);
			// Cooldown already passed while away, so the saved state is cleared at once and taps
			// are allowed.
			if (timeTarget <= 0f)
			{
				btnRefresh.SetActive(false);
				txtRefreshIn.SetActive(false);
				txtTimeDaily.enabled = false;
				isClickItem = true;
				ResetDailyActive();
			}
			else
			{
				btnRefresh.SetActive(true);
				txtRefreshIn.SetActive(true);
				txtTimeDaily.enabled = true;
				isClickItem = false;
				StartCoroutine(iEUpdateTimeDailyActive);
			}
		}
		else
		{
			btnRefresh.SetActive(false);
			txtRefreshIn.SetActive(false);
			txtTimeDaily.enabled = false;
			isClickItem = true;
		}
	}

	private IEnumerator IEUpdateTimeDailyActive(float timeTarget)
	{
		while (timeTarget > -1f)
		{
			TimeSpan timeSpan = TimeSpan.FromSeconds(timeTarget);
			if (txtTimeDaily != null)
			{
				// TimeSpan.Hours stays within 0 to 23, so whole days are not shown.
				txtTimeDaily.text = timeSpan.Hours.ToString("00") + ":" + timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
			}
			timeTarget -= Time.deltaTime;
			yield return null;
		}
		if (txtTimeDaily != null)
		{
			txtTimeDaily.text = "00:00:00";
		}
		// With the flag back at 0, UpdateInfo hides the refresh controls and allows taps again.
		ResetDailyActive();
		UpdateInfo();
	}

	/// <summary>
	/// Static, so it needs no instance; deleting the start key makes the next completion save a
	/// fresh start time.
	/// </summary>
	public static void ResetDailyActive()
	{
		PlayerPrefs.SetInt(KEY_CHALLENGE_DAILY_ACTIVE_COMPLETED, 0);
		PlayerPrefs.DeleteKey(KEY_SAVE_TIME_START);
		PlayerPrefs.Save();
	}
}
