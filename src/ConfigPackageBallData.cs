/*
 * Lazily loads and caches the ScriptableObject asset at Database/ConfigPackageBallData in
 * Resources, which lists the purchasable ball packages; a failed load is retried on each access.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ConfigPackageBallData", fileName = "ConfigPackageBallData")]
public class ConfigPackageBallData : ScriptableObject
{
    const string path = "Database/ConfigPackageBallData";

    private static ConfigPackageBallData instance;
    public static ConfigPackageBallData Instance { get
        {
            if(instance == null)
            {
                instance = Resources.Load<ConfigPackageBallData>(path);
            }
            return instance;
        }
    }
    public Script.Popup.Customize.PackageBall[] arrayPackageBall;
}
