/*
 * Spawner for one game mode that keeps one basket and one ball on screen, tracked in objBaskets
 * and objBalls. Each new basket appears on the side given by Main's JumpKind, raised by a small
 * random amount, and the previous basket has its animation killed and is returned to the "Basket"
 * pool. TriggerWithBasket schedules the next basket half a second later. Balls are swapped the
 * same way from the "Ball" pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnCrazyHope : Spawner
{
    [SerializeField]
    private GameObject crazyHopeBasketLeft;
    [SerializeField]
    private GameObject crazyHopeBasketRight;
    [SerializeField]
    private GameObject defaultBall;
    [Space(10)]
    [SerializeField]
    private float randY = 0.5f;
    private float runTimeRandY;
    private List<GameObject> objBaskets = new List<GameObject>();
    private List<GameObject> objBalls = new List<GameObject>();

    private IEnumerator IEWaitRuntime;

    void Start()
    {
        // Divides the vertical jitter by the camera's aspect scale, computed once here.
        runTimeRandY = randY / CameraController.instance.ScaleCurrentAspect();
    }

    public override void OnStartGame()
    {
        DespawnBasketAndBall();
        SpawnBall();
        SpawnBasket();
    }

    public override void DespawnBasketAndBall()
    {
        // Only forgets the tracked objects without returning them to their pools, so SpawnBasket
        // and SpawnBall then find nothing of theirs to despawn.
        objBalls.Clear();
        objBaskets.Clear();
    }

    public override void OnResetGame()
    {
        OnStartGame();
    }

    public override void SpawnBasket()
    {
        GameObject obj = null;
        Vector3 pos;
        Vector3 posOld;
        float offsetY = UnityEngine.Random.Range(0, runTimeRandY);
        if (Main.instance.JumpKind == JumpKind.Left)
        {
            // The target is the template position raised by offsetY; the basket is spawned 2 units
            // further out and handed the target through RunStartAnim. With the left template at
            // (-2, 1, 0) and offsetY 0.3, the target is (-2, 1.3, 0) and the spawn point is (-4,
            // 1.3, 0).
            pos = new Vector3(crazyHopeBasketLeft.transform.position.x, crazyHopeBasketLeft.transform.position.y + offsetY, crazyHopeBasketLeft.transform.position.z);
            posOld = new Vector3(pos.x - 2f, pos.y, pos.z);
            obj = ObjectPoolManager.instance._Pool["Basket"].Spawn(crazyHopeBasketLeft, posOld, crazyHopeBasketLeft.transform.rotation);
        }
        else
        {
            pos = new Vector3(crazyHopeBasketRight.transform.position.x, crazyHopeBasketRight.transform.position.y + offsetY, crazyHopeBasketRight.transform.position.z);
            posOld = new Vector3(pos.x + 2f, pos.y, pos.z);
            obj = ObjectPoolManager.instance._Pool["Basket"].Spawn(crazyHopeBasketRight, posOld, crazyHopeBasketRight.transform.rotation);
        }
        // The new basket is taken before the old one is despawned, so the pool cannot hand back
        // the same instance that is being removed.
        if (objBaskets.Count > 0)
        {
            IBasketAnim oldBasket = objBaskets[objBaskets.Count - 1].GetComponent<IBasketAnim>();
            if (oldBasket != null)
            {
                oldBasket.KillAnim();
            }
            ObjectPoolManager.instance._Pool["Basket"].DeSpawn(objBaskets[objBaskets.Count - 1]);
            objBaskets.RemoveAt(objBaskets.Count - 1);
        }
        spawnKind = Main.instance.JumpKind == JumpKind.Left ? SpawnKind.Left : SpawnKind.Right;
        IBasketAnim basket = obj.GetComponent<IBasketAnim>();
        if (basket != null)
        {
            basket.RunStartAnim(pos, false);
        }
        objBaskets.Add(obj);
    }

    public override void SpawnBall()
    {
        GameObject obj = ObjectPoolManager.instance._Pool["Ball"].Spawn(defaultBall, defaultBall.transform.position, Quaternion.identity);
        DefaultBall ball = obj.GetComponent<DefaultBall>();
        if(ball!=null)
        {
            ball.OnStartGame();
        }
        if (objBalls.Count > 0)
        {
            ObjectPoolManager.instance._Pool["Ball"].DeSpawn(objBalls[objBalls.Count - 1]);
            objBalls.RemoveAt(objBalls.Count - 1);
        }
        objBalls.Add(obj);
        GameController.instance.ApplyShadow(obj.transform);
    }

    public override void TriggerWithBasket()
    {
        IEWaitRuntime = IEWaitSpawnBasket();
        StartCoroutine(IEWaitRuntime);
    }

    private IEnumerator IEWaitSpawnBasket()
    {
        yield return new WaitForSeconds(0.5f);
        // Skips the spawn if play has stopped during the half-second wait.
        if(Main.instance.GameState == GameState.PLAYING)
        {
            SpawnBasket();
        }
    }
}
