using UnityEngine;

namespace Script.Util
{
    public static class Utillib
    {
        /// <summary>
        /// Turns every direct child of obj on or off; obj itself is left as it is.
        /// </summary>
        public static void SetActiveChild(GameObject obj, bool isActive)
        {
            foreach (Transform child in obj.transform)
            {
                child.gameObject.SetActive(isActive);
            }
        }
    }
}
