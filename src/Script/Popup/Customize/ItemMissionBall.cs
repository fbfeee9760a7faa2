using Script.Customize;

namespace Script.Popup.Customize
{
    /// <summary>
    /// One mission ball in the customize list: locked, it shows its mission progress.
    /// </summary>
    public class ItemMissionBall : ItemBall
    {
        public MissionBallData missionBallData;

        public void Init(IOnItemGrid grid, MissionBallData missionBallData, int indexBall, CurrentBallData currentBallData, int index)
        {
            Init(grid, indexBall, currentBallData, index);
            this.missionBallData = missionBallData;
        }

        public void ShowProcess()
        {
            textInfo.text = missionBallData.currentScore + "/" + missionBallData.REQUEST_SCORE;
        }
    }
}
