using Script.Customize;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Popup.Customize
{
    /// <summary>
    /// One video ball in the customize list: locked, it shows the videos watched out of those
    /// needed.
    /// </summary>
    public class ItemVideoBall : MonoBehaviour
    {
        [SerializeField] private Image bgBall;
        [SerializeField] private Image imageBall;
        [SerializeField] private GameObject iconLock;
        [SerializeField] private Text textProcess;

        public VideoBallData videoBallData;
        private IOnItemGrid grid;

        public Image BgBall
        {
            get { return bgBall; }
        }

        /// <summary>
        /// Index in Database.listVideoBallData.
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Index in the shared ball list (ConfigCurrentBallData).
        /// </summary>
        public int IndexMapWithCurrentBallData { get; private set; }

        public CurrentBallData CurrentBallData { get; private set; }

        public void Init(IOnItemGrid grid, VideoBallData videoBallData, int indexBall, CurrentBallData currentBallData, int index)
        {
            this.grid = grid;
            IndexMapWithCurrentBallData = indexBall;
            CurrentBallData = currentBallData;
            Index = index;
            imageBall.sprite = currentBallData.sprite;
            SetVideoBallData(videoBallData);
        }

        public void SetVideoBallData(VideoBallData videoBallData)
        {
            this.videoBallData = videoBallData;
            textProcess.text = videoBallData.currentVideo + "/" + videoBallData.REQUEST_VIDEO;
        }

        public void OpenBall()
        {
            iconLock.SetActive(false);
            textProcess.gameObject.SetActive(false);
        }

        public void OnClickItem()
        {
            grid.OnClick(gameObject);
        }
    }
}
