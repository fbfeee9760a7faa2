/*
 * OnOff sets Root active to isShow and then flips it, so the first call shows Root and the second
 * hides it.
 */
using UnityEngine;

public class DebugUI : MonoBehaviour
{

    public GameObject onOffDebug;
    public GameObject Root;
    bool isShow = true;
    void Start()
    {

    }

    void Update()
    {

    }

    public void OnOff()
    {
        Root.SetActive(isShow);
        isShow = !isShow;
    }
}
