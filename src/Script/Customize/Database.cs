/*
 * Keeps the player's ball unlocks, mission progress and challenge data in PlayerPrefs as JSON
 * strings. On Start, Init writes config defaults under each key that is still missing, then loads
 * the stored JSON back into the public arrays, so after startup the arrays hold the saved state
 * rather than the config. The Update methods add to running counters, raise the matching mission
 * entry's currentScore, unlock it once it reaches REQUEST_SCORE, and persist both the list and the
 * counter. CheckDailyActive compares the stored day with today to drive two mission entries, and
 * OpenPackageBall opens balls for purchased packages. Other scripts reach the component through
 * the static instance set in Awake.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace Script.Customize
{
    public class Database : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it is usable only after this component has awoken; a second
        /// Database in the scene would replace the reference.
        /// </summary>
        public static Database instance;
        /// <summary>
        /// The update methods address mission entries by fixed index, 2 through 8, so this array
        /// needs at least nine entries or they throw IndexOutOfRangeException.
        /// </summary>
        public MissionBallData[] listMissionBallData;
        public VideoBallData[] listVideoBallData;
        public ItemChallengesData[] itemChallengesDatas;
        public ItemChallengesDailyActiveData[] itemChallengesDailyActiveDatas;
        public ChallengeBallData[] listChallengeBallDatas;
        public StarBallData[] listStarBallData;

        /// <summary>
        /// Lifetime counters, each mirrored under its KEY_MISSION_BALL_n key: score feeds mission
        /// entries 3 and 7, perfects entry 4, video continues entry 5, stars entry 6, and active
        /// days entry 8.
        /// </summary>
        private int totalScoreMissionBall4;
        private int totalPerfectMissionBall5;
        private int totalSecondChangeWithVideoMissionBall6;
        private int totalStarMissionBall7;
        private int totalDayActiveMissionBall9;

        /// <summary>
        /// Each ball list is stored as one JSON string under its own key.
        /// </summary>
        private string KEY_STAR_BALL = "KEY_STAR_BALL";
        private string KEY_MISSION_BALL = "KEY_MISSION_BALL";
        private string KEY_VIDEO_BALL = "KEY_VIDEO_BALL";
        private string KEY_CHALLENGE_BALL = "KEY_CHALLENGE_BALL";

        private string KEY_CHALLENGES = "KEY_CHALLENGES";
        private string KEY_CHALLENGES_DAILY_ACTIVE = "KEY_CHALLENGES_DAILY_ACTIVE";

        private string KEY_INDEX_CURRENT_BALL = "KEY_INDEX_CURRENT_BALL";
        /// <summary>
        /// 2 is the default both here and when the saved key is missing.
        /// </summary>
        public int indexCurrentBallActive = 2;

        private string KEY_MISSION_BALL_4 = "KEY_MISSION_BALL_4";
        private string KEY_MISSION_BALL_5 = "KEY_MISSION_BALL_5";
        private string KEY_MISSION_BALL_6 = "KEY_MISSION_BALL_6";
        private string KEY_MISSION_BALL_7 = "KEY_MISSION_BALL_7";
        private string KEY_MISSION_BALL_9 = "KEY_MISSION_BALL_9";

        private string KEY_SUPER_HERO_BALLS = "KEY_SUPER_HERO_BALLS";
        private string KEY_KING_FLAT_BALLS = "KEY_KING_FLAT_BALLS";
        private string KEY_YUMMY_FRUIT_BALLS = "KEY_YUMMY_FRUIT_BALLS";
        private string KEY_SPECIAL_BALLS = "KEY_SPECIAL_BALLS";

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            // Until Start runs, the public arrays still hold whatever was serialized on the
            // component, not the saved progress.
            Init();
        }

        /// <summary>
        /// Every seed block writes its key before the matching Load call reads it. CheckDailyActive
        /// comes after the mission list and the day counter are loaded, because it reads and
        /// updates both.
        /// </summary>
        private void Init()
        {
            // This runs only when the key is missing. The config defaults become the saved state,
            // and later runs load what was saved instead.
            if (!PlayerPrefs.HasKey(KEY_STAR_BALL))
            {
                ArrayItemStarBallData temp = new ArrayItemStarBallData()
                {
                    listStarBallData = ConfigData.Instance.StarBallDatas
                };
                // The array is wrapped in a class because JsonUtility cannot serialize a bare
                // array as the JSON root.
                string json = JsonUtility.ToJson(temp);
                PlayerPrefs.SetString(KEY_STAR_BALL, json);
            }

            LoadListStarBallData();

            //--------------------------
            if (!PlayerPrefs.HasKey(KEY_MISSION_BALL))
            {
                ArrayItemMissionBallData temp = new ArrayItemMissionBallData()
                {
                    listMissionBallData = ConfigData.Instance.MissionBallDatas
                };
                string json = JsonUtility.ToJson(temp);
                PlayerPrefs.SetString(KEY_MISSION_BALL, json);
            }

            LoadListMissionBallData();

            //--------------------------
            if (!PlayerPrefs.HasKey(KEY_VIDEO_BALL))
            {
                ArrayItemVideoBallData temp = new ArrayItemVideoBallData()
                {
                    listVideoBallData = ConfigData.Instance.VideoBallDatas
                };
                string json = JsonUtility.ToJson(temp);
                PlayerPrefs.SetString(KEY_VIDEO_BALL, json);
            }

            LoadListVideoBallData();
            //--------------------------

            if (!PlayerPrefs.HasKey(KEY_CHALLENGES))
            {
                // Both challenge arrays share one key and one JSON object, so they are always
                // saved and loaded together.
                ArrayChallengesData temp = new ArrayChallengesData()
                {
                    itemChallengesDailyActiveDatas = ConfigChallengesData.Instance.itemChallengesDailyActiveDatas,
                    itemChallengesDatas = ConfigChallengesData.Instance.itemChallengesDatas
                };
                string json = JsonUtility.ToJson(temp);
                PlayerPrefs.SetString(KEY_CHALLENGES, json);
            }

            if (!PlayerPrefs.HasKey(KEY_CHALLENGES_DAILY_ACTIVE))
            {
                // Seeding today's date means the CheckDailyActive call later in this run finds no
                // new day, so the first session grants nothing.
                string date = DateTime.Now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
                PlayerPrefs.SetString(KEY_CHALLENGES_DAILY_ACTIVE, date);
            }

            if (!PlayerPrefs.HasKey(KEY_MISSION_BALL_9))
            {
                PlayerPrefs.SetInt(KEY_MISSION_BALL_9, 0);
            }
            totalDayActiveMissionBall9 = PlayerPrefs.GetInt(KEY_MISSION_BALL_9, 0);

            LoadChallengesData();
            CheckDailyActive();

            //--------------------------
            if (!PlayerPrefs.HasKey(KEY_CHALLENGE_BALL))
            {
                ArrayChallengeBallData temp = new ArrayChallengeBallData()
                {
                    ChallengeBallDatas = ConfigData.Instance.ChallengeBallData
                };
                string json = JsonUtility.ToJson(temp);
                PlayerPrefs.SetString(KEY_CHALLENGE_BALL, json);
            }

            LoadChallengeBallData();

            if (!PlayerPrefs.HasKey(KEY_INDEX_CURRENT_BALL))
            {
                PlayerPrefs.SetInt(KEY_INDEX_CURRENT_BALL, 2);
            }
            // The GetInt default is only a fallback, since the key was seeded just above.
            indexCurrentBallActive = PlayerPrefs.GetInt(KEY_INDEX_CURRENT_BALL, 2);
            //-------------------------
            if(!PlayerPrefs.HasKey(KEY_MISSION_BALL_4))
            {
                PlayerPrefs.SetInt(KEY_MISSION_BALL_4, 0);
            }
            totalScoreMissionBall4 = PlayerPrefs.GetInt(KEY_MISSION_BALL_4, 0);

            if (!PlayerPrefs.HasKey(KEY_MISSION_BALL_5))
            {
                PlayerPrefs.SetInt(KEY_MISSION_BALL_5, 0);
            }
            totalPerfectMissionBall5 = PlayerPrefs.GetInt(KEY_MISSION_BALL_5, 0);

            if (!PlayerPrefs.HasKey(KEY_MISSION_BALL_6))
            {
                PlayerPrefs.SetInt(KEY_MISSION_BALL_6, 0);
            }
            totalSecondChangeWithVideoMissionBall6 = PlayerPrefs.GetInt(KEY_MISSION_BALL_6, 0);

            if (!PlayerPrefs.HasKey(KEY_MISSION_BALL_7))
            {
                PlayerPrefs.SetInt(KEY_MISSION_BALL_7, 0);
            }
            totalStarMissionBall7 = PlayerPrefs.GetInt(KEY_MISSION_BALL_7, 0);

            // A single Save flushes all the seeded keys and counters together.
            PlayerPrefs.Save();

            // This runs after all four lists are loaded because in test mode it rewrites each of
            // them.
            OpenAllBall();
            CheckPackageBall();
            //---------------
        }

        public void CheckPackageBall()
        {
            var data = ConfigPackageBallData.Instance.arrayPackageBall;
            foreach(var o in data)
            {
                // Keys that already exist keep their value; only missing product keys get 0.
                if(!PlayerPrefs.HasKey(o.keyInAppAndroid))
                {
                    PlayerPrefs.SetInt(o.keyInAppAndroid, 0);
                }
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// This does nothing unless GameConfig test mode is on. In test mode every ball in all four
        /// lists is opened, and mission and video progress is filled to its target.
        /// </summary>
        public void OpenAllBall()
        {
            if (GameConfig.Instance.TestMode)
            {
                foreach (var o in listStarBallData)
                {
                    o.isOpen = true;
                }

                foreach (var o in listMissionBallData)
                {
                    o.isOpen = true;
                    o.currentScore = o.REQUEST_SCORE;
                }

                foreach (var o in listVideoBallData)
                {
                    o.isOpen = true;
                    o.currentVideo = o.REQUEST_VIDEO;
                }

                foreach(var o in listChallengeBallDatas)
                {
                    o.isOpen = true;
                }

                // Saving writes the test-mode unlocks into PlayerPrefs, so they remain after test
                // mode is switched off, because Init loads from PlayerPrefs.
                SaveListStarBallData();
                SaveListMissionBallData();
                SaveListVideoBallData();
                SaveListChallengeBallData();
            }
        }

        /// <summary>
        /// Callers set indexCurrentBallActive first; this method only persists it.
        /// </summary>
        public void SaveIndexCurrentBallActive()
        {
            PlayerPrefs.SetInt(KEY_INDEX_CURRENT_BALL, indexCurrentBallActive);
            PlayerPrefs.Save();
        }

        public void GetIndexCurrentBallActive()
        {
            // The field's current value is kept when the key is missing.
            indexCurrentBallActive = PlayerPrefs.GetInt(KEY_INDEX_CURRENT_BALL, indexCurrentBallActive);
        }

        /// <summary>
        /// Adds a game's score to one lifetime total that serves two mission entries, 3 and 7, each
        /// with its own REQUEST_SCORE. Counting continues until both entries are open, so entry 3's
        /// currentScore keeps rising with the total after it unlocks.
        /// </summary>
        public void UpdateScoreMissionBall4(int score)
        {
            // The early return also skips writing the counter to PlayerPrefs.
            if(listMissionBallData[3].isOpen && listMissionBallData[7].isOpen)
            {
                return;
            }

            // Example with targets of 500 and 2000: a stored total of 450 plus 100 gives 550,
            // which opens entry 3 and raises entry 7's progress to 550 while entry 7 stays locked.
            totalScoreMissionBall4 += score;
            // Progress only moves upward. A larger stored currentScore, such as the one Open sets,
            // is left as it is.
            if(totalScoreMissionBall4 >= listMissionBallData[3].currentScore)
            {
                listMissionBallData[3].currentScore = totalScoreMissionBall4;
                SaveListMissionBallData();
            }

            if (!listMissionBallData[3].isOpen && totalScoreMissionBall4 >= listMissionBallData[3].REQUEST_SCORE)
            {
                listMissionBallData[3].isOpen = true;
                SaveListMissionBallData();
                DEBUG.Log("MissionBall", "500 points scored");
                HUD.instance.ShowPopupNewBallUnlocked(3);
            }

            if (totalScoreMissionBall4 >= listMissionBallData[7].currentScore)
            {
                listMissionBallData[7].currentScore = totalScoreMissionBall4;
                SaveListMissionBallData();
            }

            if (!listMissionBallData[7].isOpen && totalScoreMissionBall4 >= listMissionBallData[7].REQUEST_SCORE)
            {
                listMissionBallData[7].isOpen = true;
                SaveListMissionBallData();
                DEBUG.Log("MissionBall", "2000 points scored");
                HUD.instance.ShowPopupNewBallUnlocked(7);
            }

            PlayerPrefs.SetInt(KEY_MISSION_BALL_4, totalScoreMissionBall4);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Each call counts one perfect toward entry 4. Once that entry is open, calls return at
        /// once and the counter stops changing.
        /// </summary>
        public void UpdatePerfectMissionBall5()
        {
            if (listMissionBallData[4].isOpen)
            {
                return;
            }

            totalPerfectMissionBall5++;

            if (totalPerfectMissionBall5 > instance.listMissionBallData[4].currentScore)
            {
                instance.listMissionBallData[4].currentScore = totalPerfectMissionBall5;
                instance.SaveListMissionBallData();
            }

            if (totalPerfectMissionBall5 >= listMissionBallData[4].REQUEST_SCORE)
            {
                listMissionBallData[4].isOpen = true;
                SaveListMissionBallData();
                DEBUG.Log("MissionBall", "Score 50 perfects shots with Tap Mode");
                HUD.instance.ShowPopupNewBallUnlocked(4);
            }
            PlayerPrefs.SetInt(KEY_MISSION_BALL_5, totalPerfectMissionBall5);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Each call counts one continue toward entry 5. For example, with a target of 10 and 9
        /// stored, the next call makes 10, which opens the entry and shows its popup.
        /// </summary>
        public void UpdateSecondChangeWithVideoMissionBall6()
        {
            if (listMissionBallData[5].isOpen)
            {
                return;
            }

            totalSecondChangeWithVideoMissionBall6++;
            if (totalSecondChangeWithVideoMissionBall6 >= listMissionBallData[5].currentScore)
            {
                listMissionBallData[5].currentScore = totalSecondChangeWithVideoMissionBall6;
                SaveListMissionBallData();
            }

            if (totalSecondChangeWithVideoMissionBall6 >= listMissionBallData[5].REQUEST_SCORE)
            {
                listMissionBallData[5].isOpen = true;
                SaveListMissionBallData();
                DEBUG.Log("MissionBall", "Continue game x10");
                HUD.instance.ShowPopupNewBallUnlocked(5);
            }
            PlayerPrefs.SetInt(KEY_MISSION_BALL_6, totalSecondChangeWithVideoMissionBall6);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Each call counts one star toward entry 6, with the same raise-then-unlock steps as the
        /// other counters.
        /// </summary>
        public void UpdateTotalStarMissionBall7()
        {
            if (listMissionBallData[6].isOpen)
            {
                return;
            }

            totalStarMissionBall7++;

            if (totalStarMissionBall7 >= listMissionBallData[6].currentScore)
            {
                listMissionBallData[6].currentScore = totalStarMissionBall7;
                SaveListMissionBallData();
            }

            if (totalStarMissionBall7 >= listMissionBallData[6].REQUEST_SCORE)
            {
                listMissionBallData[6].isOpen = true;
                SaveListMissionBallData();
                DEBUG.Log("MissionBall", "Collect 100 stars");
                HUD.instance.ShowPopupNewBallUnlocked(6);
            }
            PlayerPrefs.SetInt(KEY_MISSION_BALL_7, totalStarMissionBall7);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Acts only when the stored day is strictly earlier than today, so repeated calls on the
        /// same day change nothing. If the clock goes backwards, the stored date is left in place.
        /// </summary>
        public void CheckDailyActive()
        {
            // The key must hold a yyyy/MM/dd date, which Init seeds before its own call, because
            // an empty string would make ParseStringToDateTime throw.
            string oldDate = PlayerPrefs.GetString(KEY_CHALLENGES_DAILY_ACTIVE, string.Empty);
            // The invariant culture keeps '/' as the separator, which ParseStringToDateTime splits
            // on.
            string currentDate = DateTime.Now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
            DEBUG.Log("CheckDailyActive", "oldDate = " + oldDate);
            DEBUG.Log("CheckDailyActive", "currentDate = " + currentDate);
            DateTime oldTime = ParseStringToDateTime(oldDate);
            DateTime currentTime = ParseStringToDateTime(currentDate);

            // Both values are midnight of their day, so the comparison is by calendar day only.
            int result = DateTime.Compare(oldTime, currentTime);

            if (result < 0)
            {
                PlayerPrefs.SetString(KEY_CHALLENGES_DAILY_ACTIVE, currentDate);

                // Entry 2 opens on the first new day seen after the first run, and it has no
                // counter of its own.
                if(!instance.listMissionBallData[2].isOpen)
                {
                    instance.listMissionBallData[2].isOpen = true;
                    instance.SaveListMissionBallData();
                    HUD.instance.ShowPopupNewBallUnlocked(2);
                }

                if(!listMissionBallData[8].isOpen)
                {
                    // This counts the days on which a new day was detected, not consecutive days,
                    // so a gap of several days still adds only one.
                    totalDayActiveMissionBall9++;
                    PlayerPrefs.SetInt(KEY_MISSION_BALL_9, totalDayActiveMissionBall9);

                    if (totalDayActiveMissionBall9 >= listMissionBallData[8].currentScore)
                    {
                        listMissionBallData[8].currentScore = totalDayActiveMissionBall9;
                        instance.SaveListMissionBallData();
                    }

                    if(totalDayActiveMissionBall9 >= listMissionBallData[8].REQUEST_SCORE)
                    {
                        listMissionBallData[8].isOpen = true;
                        instance.SaveListMissionBallData();
                        HUD.instance.ShowPopupNewBallUnlocked(8);
                    }
                }
            }
        }

        /// <summary>
        /// Expects three '/'-separated numbers in year, month, day order. Fewer parts throw
        /// IndexOutOfRangeException, non-numeric parts throw FormatException, and an impossible
        /// date such as month 13 throws ArgumentOutOfRangeException from the DateTime constructor.
        /// </summary>
        public DateTime ParseStringToDateTime(string s)
        {
            string[] date = s.Split('/');

            int year = Int32.Parse(date[0]);
            int month = Int32.Parse(date[1]);
            int day = Int32.Parse(date[2]);

            return new DateTime(year, month, day, 0,0,0);
        }

        //---------STAR BALL
        public void SaveListStarBallData()
        {
            // This check only logs; serialization still goes ahead with whatever the field holds.
            if (listStarBallData == null)
            {
                DEBUG.LogError("SaveStarBallDatas fail : itemStarBallDatas = NULL");
            }

            ArrayItemStarBallData temp = new ArrayItemStarBallData()
            {
                listStarBallData = listStarBallData
            };

            string json = JsonUtility.ToJson(temp);
            PlayerPrefs.SetString(KEY_STAR_BALL, json);
            PlayerPrefs.Save();
        }

        public void LoadListStarBallData()
        {
            // Assumes the key exists, since Init seeds it. The list is replaced with a new array,
            // so references to the old array held elsewhere no longer see later changes.
            string json = PlayerPrefs.GetString(KEY_STAR_BALL);

            ArrayItemStarBallData temp = JsonUtility.FromJson<ArrayItemStarBallData>(json);

            listStarBallData = temp.listStarBallData;
        }

        //-------MISSION BALL
        public void SaveListMissionBallData()
        {
            if (listMissionBallData == null)
            {
                DEBUG.LogError("SaveListMissionBallData fail : missionBallDatases = NULL");
            }

            ArrayItemMissionBallData temp = new ArrayItemMissionBallData()
            {
                listMissionBallData = listMissionBallData
            };

            string json = JsonUtility.ToJson(temp);
            PlayerPrefs.SetString(KEY_MISSION_BALL, json);
            PlayerPrefs.Save();
        }

        public void LoadListMissionBallData()
        {
            string json = PlayerPrefs.GetString(KEY_MISSION_BALL);

            // Saved JSON is matched to fields by name, so renaming a field in these data classes
            // leaves that value unfilled when existing saves are loaded.
            ArrayItemMissionBallData temp = JsonUtility.FromJson<ArrayItemMissionBallData>(json);

            listMissionBallData = temp.listMissionBallData;
        }

        //------------VIDEO BALL

        public void SaveListVideoBallData()
        {
            if (listVideoBallData == null)
            {
                DEBUG.LogError("SaveListVideoBallData fail : listVideoBallData = NULL");
            }

            ArrayItemVideoBallData temp = new ArrayItemVideoBallData()
            {
                listVideoBallData = listVideoBallData
            };

            string json = JsonUtility.ToJson(temp);
            PlayerPrefs.SetString(KEY_VIDEO_BALL, json);
            PlayerPrefs.Save();
        }

        public void LoadListVideoBallData()
        {
            string json = PlayerPrefs.GetString(KEY_VIDEO_BALL);

            ArrayItemVideoBallData temp = JsonUtility.FromJson<ArrayItemVideoBallData>(json);

            listVideoBallData = temp.listVideoBallData;
        }

        //-----------CHALLENGES
        public void LoadChallengesData()
        {
            string json = PlayerPrefs.GetString(KEY_CHALLENGES);

            ArrayChallengesData temp = JsonUtility.FromJson<ArrayChallengesData>(json);

            itemChallengesDailyActiveDatas = temp.itemChallengesDailyActiveDatas;
            itemChallengesDatas = temp.itemChallengesDatas;
        }

        public void SaveChallengesData()
        {
            if (itemChallengesDailyActiveDatas == null || itemChallengesDatas == null)
            {
                DEBUG.LogError("SaveChallengesData fail : itemChallengesDailyActiveDatas = NULL OR itemChallengesDatas = NULL");
            }

            ArrayChallengesData temp = new ArrayChallengesData()
            {
                itemChallengesDailyActiveDatas = itemChallengesDailyActiveDatas,
                itemChallengesDatas = itemChallengesDatas
            };

            string json = JsonUtility.ToJson(temp);
            PlayerPrefs.SetString(KEY_CHALLENGES, json);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// For index 0 only the done flag is cleared and currentProcess is kept; for every other
        /// index progress is also reset to 0. The index must be within itemChallengesDatas.
        /// </summary>
        public void ResetChallengeData(int index)
        {
            if(index == 0)
            {
                itemChallengesDatas[0].isDone = false;
            }
            else
            {
                itemChallengesDatas[index].currentProcess = 0;
                itemChallengesDatas[index].isDone = false;
            }
            SaveChallengesData();
        }

        //------------CHALLENGES BALL

        public void LoadChallengeBallData()
        {
            string json = PlayerPrefs.GetString(KEY_CHALLENGE_BALL);

            ArrayChallengeBallData temp = JsonUtility.FromJson<ArrayChallengeBallData>(json);

            listChallengeBallDatas = temp.ChallengeBallDatas;
        }

        public void SaveListChallengeBallData()
        {
            ArrayChallengeBallData temp = new ArrayChallengeBallData()
            {
                ChallengeBallDatas = listChallengeBallDatas
            };

            string json = JsonUtility.ToJson(temp);
            PlayerPrefs.SetString(KEY_CHALLENGE_BALL, json);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns true for an empty list, since no entry in it is closed.
        /// </summary>
        public bool IsOpenAllChallengeBall()
        {
            foreach(var o in listChallengeBallDatas)
            {
                if(!o.isOpen)
                {
                    return false;
                }
            }
            return true;
        }

        //-------------PACKAGE BALL
        public void OpenPackageBall()
        {
            var data = ConfigPackageBallData.Instance.arrayPackageBall;
            foreach(var o in data)
            {
                if(Purchaser.instance.IsPurchaseredProductId(o.keyInAppAndroid))
                {
                    int index = 0;
                    // A flag array longer than its ball list throws IndexOutOfRangeException, and
                    // balls beyond the array's length are left unchanged.
                    foreach(var isOpen in o.starBall)
                    {
                        if(isOpen)
                        {
                            listStarBallData[index].Open();
                        }
                        index++;
                    }

                    index = 0;
                    foreach (var isOpen in o.missionBall)
                    {
                        if (isOpen)
                        {
                            listMissionBallData[index].Open();
                        }
                        index++;
                    }

                    index = 0;
                    foreach (var isOpen in o.videoBall)
                    {
                        if (isOpen)
                        {
                            listVideoBallData[index].Open();
                        }
                        index++;
                    }

                    index = 0;
                    foreach (var isOpen in o.challengeBall)
                    {
                        if (isOpen)
                        {
                            listChallengeBallDatas[index].Open();
                        }
                        index++;
                    }
                }
            }
            // All four lists are saved even when no package has been bought. Balls are never
            // closed here, so repeated calls leave open balls open.
            SaveListStarBallData();
            SaveListMissionBallData();
            SaveListVideoBallData();
            SaveListChallengeBallData();
        }
    }

    //----------CLASS DATA BALL GET TRANSITION----------
    [Serializable]
    public class StarBallData
    {
        public bool isOpen;
        public int priceStar;

        public void Open()
        {
            isOpen = true;
        }
    }

    [Serializable]
    public class MissionBallData
    {
        public bool isOpen;
        public int currentScore;
        public int priceStar;
        public int REQUEST_SCORE;
        public string message;

        /// <summary>
        /// Sets progress equal to the target, so a purchased or test-mode unlock reads as complete.
        /// </summary>
        public void Open()
        {
            isOpen = true;
            currentScore = REQUEST_SCORE;
        }
    }

    [Serializable]
    public class VideoBallData
    {
        public bool isOpen;
        public int currentVideo;
        public int REQUEST_VIDEO;

        public void Open()
        {
            isOpen = true;
            currentVideo = REQUEST_VIDEO;
        }
    }

    /// <summary>
    /// The wrapper's field name becomes the JSON key, so it must stay the same for existing saves
    /// to load.
    /// </summary>
    [Serializable]
    public class ArrayItemMissionBallData
    {
        public MissionBallData[] listMissionBallData;
    }

    [Serializable]
    public class ArrayItemStarBallData
    {
        public StarBallData[] listStarBallData;
    }

    [Serializable]
    public class ArrayItemVideoBallData
    {
        public VideoBallData[] listVideoBallData;
    }

    [Serializable]
    public class ArrayChallengesData
    {
        public ItemChallengesData[] itemChallengesDatas;
        public ItemChallengesDailyActiveData[] itemChallengesDailyActiveDatas;
    }

    [Serializable]
    public class ItemChallengesData
    {
        public string nameGroupt;
        public string description;
        public string typeLevel;
        public int TOTAL_PROCESS = 3;
        public bool isDone;
        public int currentProcess;
        public ItemLevelChallengesData[] itemLevelChallengesDatas;
    }

    [Serializable]
    public class ItemChallengesDailyActiveData
    {
        public ItemLevelChallengesData[] itemLevelChallengesDatas;
        public bool isDone;
    }

    [Serializable]
    public class ItemLevelChallengesData
    {
        public int valueRequire;
        public int time;
        public int resultStar;
    }

    [Serializable]
    public class ChallengeBallData
    {
        public bool isOpen;

        public void Open()
        {
            isOpen = true;
        }
    }

    [Serializable]
    public class ArrayChallengeBallData
    {
        public ChallengeBallData[] ChallengeBallDatas;
    }



    [Serializable]
    public class CurrentBallData
    {
        public Sprite sprite;
        public GameObject particle;
        public GameObject glow;
        public string id;
    }
}
