/*
 * Purchasable ball package: a product key plus per-category flags, indexed like the ball lists,
 * marking which balls a purchase opens.
 */
namespace Script.Popup.Customize
{
    [System.Serializable]
    public class PackageBall
    {
        public string name;
        public int totalBall;
        public string price;
        public string keyInAppAndroid;
        public bool[] starBall;
        public bool[] missionBall;
        public bool[] videoBall;
        public bool[] challengeBall;
    }
}
