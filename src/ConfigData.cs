/*
 * Gathers the star, mission, video and challenge ball tables in one Unity asset, fetched lazily
 * from Resources through the static Instance property and cached.
 */
using Script.Customize;
using UnityEngine;

[CreateAssetMenu(fileName = "ConfigData", menuName = "ConfigData")]
public class ConfigData : ScriptableObject
{
    /// <summary>
    /// The path is relative to a Resources folder and has no file extension.
    /// </summary>
    private const string path = "Database/ConfigData";
    private static ConfigData instance;
    public StarBallData[] StarBallDatas;
    public MissionBallData[] MissionBallDatas;
    public VideoBallData[] VideoBallDatas;
    public ChallengeBallData[] ChallengeBallData;
    public static ConfigData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<ConfigData>(path);
            }
            return instance;
        }
    }
}
