using UnityEngine;

public class CameraExchange : MonoBehaviour
{
}
