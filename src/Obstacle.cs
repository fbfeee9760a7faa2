/*
 * A basket resets its net, sprites and perfect animation on init and may place a pooled star
 * inside itself. When a ball hits it, it swaps to the collision sprites, stops its drag animation
 * and plays a short net stretch that carries the ball along. The net's y scale is the shared
 * state: RunAimScale grows it, ScaleWhenCollision tweens around originnetScale, and
 * ResetCollisionPos restores it. Stars are tracked both here and in GameController's star list, so
 * removals go through GameController.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Obstacle : MonoBehaviour
{

    [SerializeField]
    private GameObject starObj;
    [SerializeField]
    private GameObject netObj;
    [SerializeField]
    private Transform ballPivot;

    [SerializeField]
    private bool isCollision;
    [Space]
    [SerializeField]
    private Sprite originSpriteUp;
    [SerializeField]
    private Sprite colliderSpriteUp;
    [SerializeField]
    private Sprite originSpriteDown;
    [SerializeField]
    private Sprite colliderSpriteDown;
    [SerializeField]
    private SpriteRenderer upbasketRenderer;
    [SerializeField]
    private SpriteRenderer downbasketRenderer;
    [SerializeField]
    private float maxScale = 1f;
    [SerializeField]
    private float minScale = 0.5f;
    [SerializeField]
    private Vector3 originnetScale;
    [SerializeField]
    private Transform starPos;
    [SerializeField]
    private BasketPerfectAnim anim;

    [SerializeField]
    private GameObject star;

    [SerializeField]
    private float scaleWhenCollision = 0.15f;
    [SerializeField]
    private float duration = 0.1f;
    [SerializeField]
    private IBasketAnimDragMode basketAnim;

    public Vector3 CollisionPos { get { return ballPivot.position; } }

    public void OnInit()
    {
        // Stays hidden until RunPerfectAnim shows it again.
        anim.gameObject.SetActive(false);
        ResetCollisionPos();
        upbasketRenderer.sprite = originSpriteUp;
        downbasketRenderer.sprite = originSpriteDown;
        if (star != null)
        {
            // Drops only the reference; a star from an earlier round is not returned to the pool
            // here.
            star = null;
        }
        // Integer Range gives 0 to 99, so a starPercent of 100 or more always spawns a star, and 0
        // never does.
        float roll = UnityEngine.Random.Range(0, 100);
        if (roll < GameConfig.Instance.starPercent)
        {
            roll = UnityEngine.Random.Range(0, 100);
            // Spawned as a child of this basket at starPos's local position, so it moves with the
            // basket.
            star = ObjectPoolManager.instance._Pool["Star"].SpawnLocal(starObj, starPos.localPosition, Quaternion.identity, transform);
            GameController.instance.Stars.Add(star.GetComponent<StarInGame>());
        }
        IsCollision = false;
        // Fetched on every init; baskets without this component simply skip Init and StopAnim.
        basketAnim = GetComponent<IBasketAnimDragMode>();
        if (basketAnim != null)
        {
            basketAnim.Init();
        }
    }

    public void StopAnim()
    {
        if (basketAnim != null)
        {
            basketAnim.StopAnim();
        }
    }

    /// <summary>
    /// Unregisters the star from GameController but leaves it active and parented here, unlike
    /// DespawnStar.
    /// </summary>
    public void RemoveStar()
    {
        if (star != null)
        {
            GameController.instance.RemoveStarInGame(star.GetComponent<StarInGame>());
            star = null;
        }
    }

    public void RemoveAndDespawnStar()
    {
        DespawnStar();
    }

    /// <summary>
    /// Detaches the star from this basket and returns it to the "Star" pool only if it reports no
    /// collision, which leaves a collected star to its own handling. The reference is cleared in
    /// every case, including when the star has no IStarIngame.
    /// </summary>
    public void DespawnStar()
    {
        if (star != null)
        {
            star.transform.parent = null;
            IStarIngame istar = star.GetComponent<IStarIngame>();
            if (istar != null)
            {
                if (!istar.IsCollision())
                {
                    GameController.instance.RemoveStarInGame(star.GetComponent<StarInGame>());
                    ObjectPoolManager.instance._Pool["Star"].DeSpawn(star);
                }
            }
            
        }
        star = null;
    }

    public void RunPerfectAnim(bool comboPerfect)
    {
        anim.gameObject.SetActive(true);
        anim.ClearTrack();
        anim.PlayAnim(comboPerfect);
    }

    public bool IsCollision { get => isCollision; set => isCollision = value; }

    public void OnCollision(bool collision)
    {
        transform.rotation = Quaternion.identity;
        isCollision = collision;
        CollisionSprite();
        StopAnim();
    }

    public void ResetCollisionPos()
    {
        netObj.transform.localScale = originnetScale;
    }

    public void RunAimScale(float scale)
    {
        // Adds at most maxScale to the net's current y scale, so repeated calls stack: with y 1,
        // maxScale 1 and scale 0.3, one call gives 1.3 and a second gives 1.6.
        float growth = Mathf.Min(scale, maxScale);
        Vector3 newScale = new Vector3(netObj.transform.localScale.x, netObj.transform.localScale.y + growth, netObj.transform.localScale.z);
        netObj.transform.localScale = newScale;
    }

    private void CollisionSprite()
    {
        upbasketRenderer.sprite = colliderSpriteUp;
        downbasketRenderer.sprite = colliderSpriteDown;
    }

    public void ScaleWhenCollision(Transform obj, CallBack callback)
    {
        // Stretches the net's y by scaleWhenCollision over duration, then eases back to
        // originnetScale over the same time, about 0.2 s in total with the defaults (y goes 1 to
        // 1.15 to 1). On every update of both tweens obj is pinned to ballPivot so the ball rides
        // the net, and callback runs only after the second half.
        Vector3 scale1 = new Vector3(originnetScale.x, originnetScale.y + scaleWhenCollision, originnetScale.z);
        Vector3 scale2 = originnetScale;
        netObj.transform.DOScale(scale1, duration).SetEase(Ease.OutCubic).OnComplete(delegate
        {
            netObj.transform.DOScale(scale2, duration).SetEase(Ease.InCubic).OnUpdate(delegate
            {
                obj.position = ballPivot.position;
            }).OnComplete(delegate
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }).OnUpdate(delegate
        {
            obj.position = ballPivot.position;
        });
    }

    private void OnDisable()
    {
        anim.ClearTrack();
        anim.gameObject.SetActive(false);
    }

}
