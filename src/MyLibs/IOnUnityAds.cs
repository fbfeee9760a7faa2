/*
 * Callbacks for UnityAds videos: loaded, load failed, finished or skipped.
 */
namespace MyLibs
{
    /// <summary>
    /// UnityAds' outcomes.
    /// </summary>
    public interface IOnUnityAds
    {
        void UnityVideoLoaded();
        void UnityVideoLoadFailed();
        void UnityVideoFinished();
        void UnityVideoSkiped();
    }
}
