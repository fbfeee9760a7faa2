/*
 * Exposes the challenge and daily-active tables from one Unity asset, loaded from Resources on the
 * first Instance read and cached statically.
 */
using Script.Customize;
using UnityEngine;

[CreateAssetMenu(fileName = "ConfigChallengesData", menuName = "ConfigChallengesData")]
public class ConfigChallengesData : ScriptableObject
{
    private const string path = "Database/ConfigChallengesData";
    private static ConfigChallengesData instance;
    public ItemChallengesData[] itemChallengesDatas;
    public ItemChallengesDailyActiveData[] itemChallengesDailyActiveDatas;

    public static ConfigChallengesData Instance
    {
        get
        {
            if (instance == null)
            {
                // A missing asset leaves instance null, so later reads retry the load.
                instance = Resources.Load<ConfigChallengesData>(path);
            }
            return instance;
        }
    }
}
