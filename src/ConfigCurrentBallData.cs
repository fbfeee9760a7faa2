/*
 * Exposes the current-ball table from one Unity asset, loaded from Resources on the first Instance
 * read, then reused.
 */
using Script.Customize;
using UnityEngine;

[CreateAssetMenu(fileName = "ConfigCurrentBallData", menuName = "ConfigCurrentBallData")]
public class ConfigCurrentBallData : ScriptableObject
{
    private const string path = "Database/ConfigCurrentBallData";
    private static ConfigCurrentBallData instance;
    public CurrentBallData[] listCurrentBallData;

    public static ConfigCurrentBallData Instance
    {
        get
        {
            // Unity's overloaded null check also triggers a reload if the cached asset was
            // destroyed.
            if (instance == null)
            {
                instance = Resources.Load<ConfigCurrentBallData>(path);
            }
            return instance;
        }
    }
}
