/*
 * Drives a ball avatar in the UI: Show and End jump straight to Animator states, animation events
 * go to Menu.instance, and one pooled particle system sits under the avatar image. OnChangedBall
 * swaps that particle and OnClick plays it, so the particle field is the state shared by
 * OnChangedBall, OnClick, StopAnim and the coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BallUIAnim : MonoBehaviour, IUIAnim
{
    private const string ShowAnim = "Show";
    private const string LoopAnim = "Loop";
    private const string EndAnim = "End";
    private const string ParticlePoolString = "BallParticle";
    [SerializeField] private Animator anim;
    [SerializeField] private ParticleSystem particle;
    [SerializeField] private Image avatar;
    private string defaultLayer = "Default";
    private string uILayer = "UI";
    IEnumerator IEPlayParticleRuntime;

    #region Interface
    public void RunShowAnim()
    {
        anim.Play(ShowAnim);
    }

    public void RunEndAnim()
    {
        anim.Play(EndAnim);
    }

    public void RunLoopAnim()
    {
        // Loop is set as a trigger, not played by name, so the Animator's own transitions decide
        // when the loop begins.
        anim.SetTrigger(LoopAnim);
    }
    #endregion
    public void OnAnimationEvent()
    {
        Menu.instance.OnBallUIAnimShowEvent();
    }

    public void OnAnimationEndCompleted()
    {
        Menu.instance.OnBallUIAnimEndCompleted();
    }

    public void OnChangedBall(Sprite newBallSprite, GameObject perfectParticle, bool init)
    {
        avatar.sprite = newBallSprite;
        if (particle != null)
        {
            // Before the despawn, the children go back to the Default layer and the object is
            // unparented, leaving the pooled object as it was before it went under the avatar.
            Transform[] childs = particle.GetComponentsInChildren<Transform>();
            foreach (Transform child in childs)
            {
                child.gameObject.layer = LayerMask.NameToLayer(defaultLayer);
            }
            particle.gameObject.transform.parent = null;
            particle.gameObject.transform.localScale = Vector3.one;
            ObjectPoolManager.instance._Pool[ParticlePoolString].DeSpawn(particle.gameObject);
        }
        if (ObjectPoolManager.instance._Pool.ContainsKey(ParticlePoolString))
        {
            GameObject item = ObjectPoolManager.instance._Pool[ParticlePoolString].SpawnLocal(perfectParticle, perfectParticle.transform.localPosition, perfectParticle.transform.localRotation, avatar.transform);
            particle = item.GetComponent<ParticleSystem>();
            // Scale is reset to one first, so the 1.75 factor always applies to 1 and every spawn
            // ends at 1.75, whatever scale the pooled object had.
            particle.transform.localScale = Vector3.one;
            Vector3 scale = particle.gameObject.transform.localScale;
            scale *= 1.75f;
            particle.gameObject.transform.localScale = scale;
            Transform[] childs = particle.GetComponentsInChildren<Transform>();
            foreach (Transform child in childs)
            {
                child.gameObject.layer = LayerMask.NameToLayer(uILayer);
            }
            // The particle is stopped right after spawning, so it plays only when OnClick starts
            // the coroutine.
            particle.Stop();
        }
        if (init)
        {
            return;
        }
        RunLoopAnim();
    }

    public void OnClick()
    {
        // The earlier run is stopped first, so repeated clicks restart the one-second window and
        // an older run cannot stop the particle early.
        if (IEPlayParticleRuntime != null)
        {
            StopCoroutine(IEPlayParticleRuntime);
        }
        IEPlayParticleRuntime = IEPlayParticle();
        StartCoroutine(IEPlayParticleRuntime);
    }

    public void StopAnim()
    {
        if (particle != null)
        {
            particle.Stop();
        }
    }

    IEnumerator IEPlayParticle()
    {
        if (particle != null)
        {
            particle.Play();
        }
        else
        {
            yield break;
        }
        yield return new WaitForSeconds(1.0f);
        particle.Stop();
    }
}
