/*
 * Object pooling: a Pool registers with ObjectPoolManager in Start and prewarms each PoolOptions
 * entry, one per prefab, with count disabled instances under its own transform. Spawning picks the
 * first entry whose prefab matches, by name or by reference, and moves an object from that entry's
 * inactive list to its active list. It instantiates a new object when none is free, so a pool
 * grows without limit. Despawning reparents the object to the container, disables it and moves it
 * back to the inactive list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour
{
    public List<PoolOptions> _PoolOptions = new List<PoolOptions>();
    void Start()
    {
        ObjectPoolManager.instance.AddNewPool(this);
        for (int i = 0; i < _PoolOptions.Count; i++)
        {
            _PoolOptions[i].Init(transform);
        }
    }

    public GameObject Spawn(string prefabname, Vector3 pos, Quaternion ros)
    {
        for (int i = 0; i < _PoolOptions.Count; i++)
        {
            // Compares against the prefab's name, not the spawned instance's name; with no match
            // it logs an error and returns null.
            if(_PoolOptions[i].prefab.name.Equals(prefabname))
            {
                return _PoolOptions[i].Active(pos, ros);
            }
        }
        Debug.LogError("Gameobject does not exist in list Pool!");
        return null;
    }


    public GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion ros)
    {
        for (int i = 0; i < _PoolOptions.Count; i++)
        {
            if (_PoolOptions[i].prefab.Equals(prefab))
            {
                return _PoolOptions[i].Active(pos, ros);
            }
        }
        Debug.LogError("Gameobject does not exist in list Pool!");
        return null;
    }

    public GameObject SpawnLocal(GameObject prefab, Vector3 localPos, Quaternion localRos, Transform parent)
    {
        for (int i = 0; i < _PoolOptions.Count; i++)
        {
            if (_PoolOptions[i].prefab.Equals(prefab))
            {
                return _PoolOptions[i].ActiveLocal(localPos, localRos, parent);
            }
        }
        Debug.LogError("Gameobject does not exist in list Pool!");
        return null;
    }

    /// <summary>
    /// Searches each entry's active list; an object not currently active in this pool is only
    /// logged.
    /// </summary>
    public void DeSpawn(GameObject obj)
    {
        for (int i = 0; i < _PoolOptions.Count; i++)
        {
            if (_PoolOptions[i].active.Contains(obj))
            {
                _PoolOptions[i].Deactive(obj);
                return;
            }
        }
        Debug.LogError("Gameobject " + obj.name + " does not exist in active list!");
    }

    public void DeActiveAll()
    {
        for (int i = _PoolOptions.Count - 1; i >= 0; i--)
        {
            _PoolOptions[i].DeactiveAll();
        }
    }

}
[System.Serializable]
public class PoolOptions
{
    public GameObject prefab;
    [HideInInspector]
    public Transform _Container;
    public List<GameObject> active = new List<GameObject>();
    List<GameObject> inactive = new List<GameObject>();
    public int count = 1;

    public void Init(Transform parent)
    {
        _Container = parent;
        for (int i = 0; i < count; i++)
        {
            GameObject item = MonoBehaviour.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            // Unity appends "(Clone)" to instantiated names, and resetting the name keeps each
            // instance's name equal to its prefab's name.
            item.name = prefab.name;
            item.transform.parent = _Container;
            inactive.Add(item);
            item.SetActive(false);
        }
    }

    public GameObject Active(Vector3 pos, Quaternion ros)
    {
        GameObject item;
        if (inactive.Count == 0)
        {
            item = MonoBehaviour.Instantiate(prefab, pos, ros);
            item.name = prefab.name;
            item.transform.parent = _Container;
            item.SetActive(true);
            active.Add(item);
        }
        else
        {
            // Takes the oldest freed object, since Deactive appends freed objects at the end.
            item = inactive[0];
            item.transform.position = pos;
            item.transform.rotation = ros;
            item.SetActive(true);
            inactive.RemoveAt(0);
            active.Add(item);
        }
        return item;
    }
    public GameObject ActiveLocal(Vector3 localPos, Quaternion localRos, Transform parent)
    {
        GameObject item;
        if (inactive.Count == 0)
        {
            // Unlike Active, the object is parented to the caller's transform and placed in local
            // space, so it follows that parent until Deactive moves it back under _Container.
            item = MonoBehaviour.Instantiate(prefab);
            item.name = prefab.name;
            item.transform.parent = parent;
            item.transform.localPosition = localPos;
            item.transform.localRotation = localRos;
            item.SetActive(true);
            active.Add(item);
        }
        else
        {
            item = inactive[0];
            item.transform.parent = parent;
            item.transform.localPosition = localPos;
            item.transform.localRotation = localRos;
            item.SetActive(true);
            inactive.RemoveAt(0);
            active.Add(item);
        }
        return item;
    }

    public void Deactive(GameObject obj)
    {
        obj.transform.SetParent(_Container);
        obj.SetActive(false);
        active.Remove(obj);
        inactive.Add(obj);
    }

    public void DeactiveAll()
    {
        // Runs backwards because Deactive removes from active; a forward loop would skip the
        // element that shifts into the freed index.
        for (int i = active.Count - 1; i >= 0; i--)
        {
            Deactive(active[i]);
        }
    }
}
