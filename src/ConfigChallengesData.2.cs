using UnityEngine;
using Script.Customize;

[CreateAssetMenu(menuName = "ConfigChallengesData", fileName = "ConfigChallengesData")]
public class ConfigChallengesData : ScriptableObject
{
    const string path = "Database/ConfigChallengesData";

    private static ConfigChallengesData instance;

    /// <summary>
    /// Loaded on first access. Only Init reads it, and only when KEY_CHALLENGES is absent.
    /// </summary>
    public static ConfigChallengesData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<ConfigChallengesData>(path);
            }
            return instance;
        }
    }

    /// <summary>
    /// Seed values copied into PlayerPrefs once; later edits do not reach existing saves.
    /// </summary>
    public ItemChallengesData[] itemChallengesDatas;
    public ItemChallengesDailyActiveData[] itemChallengesDailyActiveDatas;
}
