using Script.Customize;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Popup.Customize
{
    /// <summary>
    /// One ball in the customize list; locked, its text shows the price or the progress.
    /// </summary>
    public abstract class ItemBall : MonoBehaviour
    {
        [SerializeField] private Image bgBall;
        [SerializeField] private Image imageBall;
        [SerializeField] private GameObject iconLock;
        [SerializeField] protected Text textInfo;

        private IOnItemGrid grid;

        public Image BgBall
        {
            get { return bgBall; }
        }

        /// <summary>
        /// Index in the item's Database list.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Index in the shared ball list (ConfigCurrentBallData).
        /// </summary>
        public int IndexMapWithCurrentBallData { get; private set; }

        public CurrentBallData CurrentBallData { get; private set; }

        protected void Init(IOnItemGrid grid, int indexBall, CurrentBallData currentBallData, int index)
        {
            this.grid = grid;
            IndexMapWithCurrentBallData = indexBall;
            CurrentBallData = currentBallData;
            Index = index;
            imageBall.sprite = currentBallData.sprite;
        }

        public void OpenBall()
        {
            iconLock.SetActive(false);
            textInfo.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called by the item's Button.
        /// </summary>
        public void OnClickItem()
        {
            grid.OnClick(gameObject);
        }
    }
}
