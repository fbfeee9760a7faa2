namespace Script.Popup
{
    public class PopupSetting
    {
        /// <summary>
        /// Where a popup was opened from.
        /// </summary>
        public enum SHOW_POPUP_FROM
        {
            FROM_INGAME
        }
    }
}
