using Script.Customize;

namespace Script.Popup.Customize
{
    /// <summary>
    /// One video ball in the customize list: locked, it shows the videos watched out of those
    /// needed.
    /// </summary>
    public class ItemVideoBall : ItemBall
    {
        public VideoBallData videoBallData;

        public void Init(IOnItemGrid grid, VideoBallData videoBallData, int indexBall, CurrentBallData currentBallData, int index)
        {
            Init(grid, indexBall, currentBallData, index);
            SetVideoBallData(videoBallData);
        }

        public void SetVideoBallData(VideoBallData videoBallData)
        {
            this.videoBallData = videoBallData;
            textInfo.text = videoBallData.currentVideo + "/" + videoBallData.REQUEST_VIDEO;
        }
    }
}
