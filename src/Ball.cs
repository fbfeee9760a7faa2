/*
 * Base MonoBehaviour for balls that forwards Unity's OnEnable, Update, 2D trigger-enter and
 * collision-enter messages to virtual hooks, so subclasses override the hooks rather than the
 * Unity messages. This class never calls OnStartGame itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Ball : MonoBehaviour
{
    [SerializeField]
    protected Rigidbody2D thisRigidbody;
    protected Vector3 textFlyPos;
    public bool isPerfect = true;

    void OnEnable()
    {
        OnEnableZ();
    }

    void Update()
    {
        OnUpdate();
    }

    public virtual void OnEnableZ()
    {
        //Override
    }

    public virtual void OnStartGame()
    {
        //Override
    }

    public virtual void OnUpdate()
    {
        //Override
    }

    public virtual void OnTriggerZZ(Collider2D other)
    {
        //Override cho nay
    }

    public virtual void OnCollisionZZ(Collision2D other)
    {
        //Override cho nay
    }

    protected bool IsPointerOverUIObject()
    {
        // the ray cast appears to require only eventData.position.
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        // True when at least one UI raycast target lies under the current mouse position.
        return results.Count > 0;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        OnTriggerZZ(other);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        OnCollisionZZ(other);
    }
}
