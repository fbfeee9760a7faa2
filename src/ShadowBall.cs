/*
 * Makes a shadow object trail a ball: each frame it moves under the ball in x and z, keeps its own
 * height, and grows or shrinks in x with the ball's height above it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowBall : MonoBehaviour
{
    [SerializeField] private float shadowElapsed=0.01f;

    [SerializeField] private Transform transformFollow;

    Vector3 originScale;

    IEnumerator IEApplyShadowRun;

    // Use this for initialization
    void Start()
    {
        originScale = transform.localScale;
    }

    public void ApplyShadow(Transform ballTransform)
    {
        IEApplyShadowRun = IEApplyShadow(ballTransform);
        StartCoroutine(IEApplyShadowRun);
    }
    public void StopShadow()
    {
        if (IEApplyShadowRun != null)
            StopCoroutine(IEApplyShadowRun);
        gameObject.SetActive(false);
    }
    IEnumerator IEApplyShadow(Transform ballTransform)
    {
        transformFollow = ballTransform;
        while (true)
        {
            // Height gap relative to the shadow's own y: a ball at y 3 over a shadow at y 1 gives
            // 2, so with scale x 1 and shadowElapsed 0.01 the new x is 1 + 1*2*0.01 = 1.02.
            var percent = (transformFollow.position.y - transform.position.y) / transform.position.y;
            var scaleVec = new Vector3(originScale.x + transform.localScale.x * percent * shadowElapsed, originScale.y, transform.localScale.z);
            // Keeps the width between half and double the starting width.
            scaleVec.x = Mathf.Clamp(scaleVec.x, originScale.x / 2, originScale.x * 2);
            transform.localScale = scaleVec;
            transform.position = new Vector3(transformFollow.position.x, transform.position.y, transformFollow.position.z);

            yield return null;
        }
    }
}
