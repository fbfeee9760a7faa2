using Script.Customize;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Popup.Customize
{
    /// <summary>
    /// One star ball in the customize list: locked, it shows its star price.
    /// </summary>
    public class ItemStarBall : MonoBehaviour
    {
        [SerializeField] private Image bgBall;
        [SerializeField] private Image imageBall;
        [SerializeField] private GameObject iconLock;
        [SerializeField] private Text textPrice;

        public StarBallData starBallData;
        private IOnItemGrid grid;

        public Image BgBall
        {
            get { return bgBall; }
        }

        /// <summary>
        /// Index in Database.listStarBallData.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Index in the shared ball list (ConfigCurrentBallData).
        /// </summary>
        public int IndexMapWithCurrentBallData { get; private set; }

        public CurrentBallData CurrentBallData { get; private set; }

        public StarBallData StarBallData
        {
            get { return starBallData; }
        }

        public void Init(IOnItemGrid grid, StarBallData starBallData, int indexBall, CurrentBallData currentBallData, int index)
        {
            this.grid = grid;
            this.starBallData = starBallData;
            IndexMapWithCurrentBallData = indexBall;
            CurrentBallData = currentBallData;
            Index = index;
            imageBall.sprite = currentBallData.sprite;
            textPrice.text = starBallData.priceStar.ToString();
        }

        public void OpenBall()
        {
            iconLock.SetActive(false);
            textPrice.gameObject.SetActive(false);
        }

        public void OnClickItem()
        {
            grid.OnClick(gameObject);
        }
    }
}
