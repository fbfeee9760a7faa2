namespace MyLibs
{
    /// <summary>
    /// Told how a rewarded video shown through ManageAdsGame ended.
    /// </summary>
    public interface IOVideoManageAdsGame
    {
        void OnShowVideoCompleted(bool isReward);
        void OnShowVideoFailed();
    }
}
