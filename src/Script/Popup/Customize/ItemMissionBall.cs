using Script.Customize;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Popup.Customize
{
    /// <summary>
    /// One mission ball in the customize list: locked, it shows its mission progress.
    /// </summary>
    public class ItemMissionBall : MonoBehaviour
    {
        [SerializeField] private Image bgBall;
        [SerializeField] private Image imageBall;
        [SerializeField] private GameObject iconLock;
        [SerializeField] private Text textProcess;

        public MissionBallData missionBallData;
        private IOnItemGrid grid;

        public Image BgBall
        {
            get { return bgBall; }
        }

        /// <summary>
        /// Index in Database.listMissionBallData (the mission slot).
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// Index in the shared ball list (ConfigCurrentBallData).
        /// </summary>
        public int IndexMapWithCurrentBallData { get; private set; }

        public CurrentBallData CurrentBallData { get; private set; }

        public void Init(IOnItemGrid grid, MissionBallData missionBallData, int indexBall, CurrentBallData currentBallData, int index)
        {
            this.grid = grid;
            this.missionBallData = missionBallData;
            IndexMapWithCurrentBallData = indexBall;
            CurrentBallData = currentBallData;
            Index = index;
            imageBall.sprite = currentBallData.sprite;
        }

        public void ShowProcess()
        {
            textProcess.text = missionBallData.currentScore + "/" + missionBallData.REQUEST_SCORE;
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
