/*
 * Floating text sets its label, then rises for flyTime seconds and despawns into the "TextFly"
 * pool. If the object is deactivated mid-flight, it stops early without despawning.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextFlyAnim : MonoBehaviour, ITextAnim
{
    [SerializeField] private float flyTime = 2;
    [SerializeField] private float speed = 5;
    [SerializeField] private Text textObj;
    private IEnumerator iEAnimRuntime;

    public void RunAnim(string text)
    {
        // Each call starts a new coroutine, and a running one is not stopped.
        iEAnimRuntime = IEanim(text);
        StartCoroutine(iEAnimRuntime);
    }

    private IEnumerator IEanim(string text)
    {
        textObj.text = text;
        float currentTime = 0;
        while (currentTime < flyTime)
        {
            if (!gameObject.activeInHierarchy)
            {
                // Leaves without despawning the object.
                yield break;
            }

            // With speed 5 and flyTime 2, the text rises about 10 units in total.
            transform.Translate(Vector3.up * speed * Time.deltaTime);
            currentTime += Time.deltaTime;
            yield return null;
        }

        ObjectPoolManager.instance._Pool["TextFly"].DeSpawn(gameObject);
    }
}
