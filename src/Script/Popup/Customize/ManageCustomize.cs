using UnityEngine;
using UnityEngine.UI;

namespace Script.Popup.Customize
{
    /// <summary>
    /// Customize screen state shared by the ball lists: the lit background of the selected ball
    /// and the star counter.
    /// </summary>
    public class ManageCustomize : MonoBehaviour
    {
        public static ManageCustomize instance;

        public Image itemBallSelected;
        public Sprite spriteBgBallOn;
        public Sprite spriteBgBallOff;
        [SerializeField] private Text starText;

        private void Awake()
        {
            instance = this;
        }

        public void RefreshStar()
        {
            starText.text = GameController.instance.Star.ToString();
        }
    }
}
