using UnityEngine;

/// <summary>
/// In-app purchases. No store is reachable here, so nothing marks a product as bought.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public static Purchaser instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// True when the product's PlayerPrefs key holds 1.
    /// </summary>
    public bool IsPurchaseredProductId(string id)
    {
        return PlayerPrefs.GetInt(id, 0) == 1;
    }
}
