using UnityEngine;

namespace Script.Popup.Customize
{
    /// <summary>
    /// A ball list that is told which of its items was tapped.
    /// </summary>
    public interface IOnItemGrid
    {
        void OnClick(GameObject gameObject);
    }
}
