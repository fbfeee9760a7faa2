using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Script.Popup
{
    /// <summary>
    /// Counts a star counter up to its new total.
    /// </summary>
    public class AninStar : MonoBehaviour
    {
        private const float Duration = 0.5f;

        public static AninStar instance;

        private void Awake()
        {
            instance = this;
        }

        public void ShowAninStar(GameObject target, Text text, int from, int add)
        {
            StartCoroutine(IECountStar(text, from, add));
        }

        /// <summary>
        /// Scaled time; the last frame writes the exact total.
        /// </summary>
        private IEnumerator IECountStar(Text text, int from, int add)
        {
            float time = 0f;
            while (time < Duration)
            {
                text.text = ((int)Mathf.Lerp(from, from + add, time / Duration)).ToString();
                time += Time.deltaTime;
                yield return null;
            }
            text.text = (from + add).ToString();
        }
    }
}
