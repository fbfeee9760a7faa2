using Script.Customize;

namespace Script.Popup.Customize
{
    /// <summary>
    /// One star ball in the customize list: locked, it shows its star price.
    /// </summary>
    public class ItemStarBall : ItemBall
    {
        public StarBallData starBallData;

        public StarBallData StarBallData
        {
            get { return starBallData; }
        }

        public void Init(IOnItemGrid grid, StarBallData starBallData, int indexBall, CurrentBallData currentBallData, int index)
        {
            Init(grid, indexBall, currentBallData, index);
            this.starBallData = starBallData;
            textInfo.text = starBallData.priceStar.ToString();
        }
    }
}
