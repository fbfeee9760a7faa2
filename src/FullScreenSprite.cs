/*
 * In Start, divides the orthographic size by the screen ratio over targetAspect. For example, a
 * 1080x2160 screen has ratio 0.5, so the size grows by 1.125.
 */
using UnityEngine;
using UnityEngine.UI;

public class FullScreenSprite : MonoBehaviour
{
    [SerializeField] private Camera mainCamera;
    public float targetAspect = 0.5625f;

    private void Start()
    {
        float screenRatio = (float)Screen.width / Screen.height;
        float scaleHeight = screenRatio / targetAspect;
        mainCamera.orthographicSize = mainCamera.orthographicSize / scaleHeight;
    }
}
