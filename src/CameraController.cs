using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The screen's aspect against the 9:16 design aspect: 1 on a 9:16 screen, below 1 on a
    /// taller one.
    /// </summary>
    public float ScaleCurrentAspect()
    {
        return ((float)Screen.width / Screen.height) / (9f / 16f);
    }
}
