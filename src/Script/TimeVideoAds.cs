/*
 * Decides whether a watch-video button should show, using a time that StartTimeVideo stores in
 * PlayerPrefs as a DateTime binary string. With no stored time the button shows. Otherwise it
 * shows once more than GameConfig.Instance.TimeToShowVideoAds seconds have passed since that time.
 */
using System;
using UnityEngine;

namespace Script
{
	public class TimeVideoAds : MonoBehaviour
	{
		public static TimeVideoAds instance;
		private const string TAG = "TimeVideoAds";
		private string KEY_TIME_VIDEO = "KEY_TIME_VIDEO";
		private void Awake()
		{
			instance = this;
		}
		
		public bool IsShowButtonWatchVideo()
		{
			DateTime now = DateTime.Now;
			long lastTimeInactive;

			if (PlayerPrefs.HasKey(KEY_TIME_VIDEO))
			{
				lastTimeInactive = Convert.ToInt64(PlayerPrefs.GetString(KEY_TIME_VIDEO));
			}
			else
			{
				DEBUG.Log(TAG, "Show button watch video");
                return true;
			}

			int second = (int)(now - DateTime.FromBinary(lastTimeInactive)).TotalSeconds;
			float targetTime = GameConfig.Instance.TimeToShowVideoAds - second;
			DEBUG.Log(TAG, "timeTarget = " + targetTime);
			// The test is strictly below zero: with a 60 s wait, exactly 60 s elapsed still hides
			// the button and 61 s shows it.
			if(targetTime < 0)
			{
                DEBUG.Log(TAG,"Show button watch video");
                return true;
                
			}

            DEBUG.Log(TAG,"--Hide button watch video");
            return false;
		}

		public void StartTimeVideo()
		{
			PlayerPrefs.SetString(KEY_TIME_VIDEO, DateTime.Now.ToBinary().ToString());
            PlayerPrefs.Save();
        }
    }
}
