/*
 * Creates a set number of copies of each group's prefab under the pool transform at start and
 * leaves them inactive. Each copy gets a PoolChild that holds its kind, the pool and the prefab's
 * scale. Use finds an inactive copy of the requested kind, places it and activates it. When a copy
 * is deactivated, its PoolChild moves it back to the pool's position and scale.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectGroup
{
    public ObjectKind kind;
    public GameObject obj;
    public int number;
}

public class ObjectPool : MonoBehaviour
{
    private static ObjectPool mInstance;
    private List<GameObject> objs;
    public Transform pool;
    public ObjectGroup[] groups;

    public static ObjectPool Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<ObjectPool>();
            }
            return mInstance;
        }
    }

    void OnEnable()
    {
        Init();
    }

    void Init()
    {
        if (pool == null)
        {
            return;
        }
        objs = new List<GameObject>();
        for (int i = 0; i < groups.Length; i++)
        {
            // Groups with no prefab or a count of 0 are skipped.
            if (groups[i].obj == null || groups[i].number == 0)
            {
                continue;
            }
            for (int j = 0; j < groups[i].number; j++)
            {
                var go = Instantiate(groups[i].obj, pool);
                objs.Add(go);
                go.AddComponent<PoolChild>();
                var child = go.GetComponent<PoolChild>();
                // Init has to run before the deactivation below, because SetActive(false) calls
                // PoolChild.OnDisable, which reads the parent that Init sets.
                child.Init(groups[i].kind, pool, groups[i].obj.transform.localScale);
                child.gameObject.SetActive(false);
            }
        }
    }

    public void Use(ObjectKind kind, Transform local, float scale = 1, bool isLook = false, bool isParent = false)
    {
        if (pool == null)
        {
            return;
        }
        List<GameObject> gos = new List<GameObject>();
        for (int i = 0; i < objs.Count; i++)
        {
            // Copies are read from the pool's children by index, up to objs.Count, so the pool
            // transform is expected to hold the pooled objects as its children.
            var child = pool.GetChild(i).GetComponent<PoolChild>();
            if (child.GetKind().Equals(kind) && !child.gameObject.activeInHierarchy && !gos.Contains(child.gameObject))
            {
                gos.Add(pool.GetChild(i).gameObject);
            }
        }

        // When every copy of this kind is active, nothing is spawned.
        if (gos.Count <= 0)
        {
            return;
        }

        gos[0].transform.position = local.position;
        // Scale is set the same on every axis and replaces the prefab's scale; PoolChild restores
        // that scale when the copy is disabled.
        gos[0].transform.localScale = new Vector3(scale, scale, scale);
        if (isLook)
        {
            gos[0].transform.rotation = local.rotation;
        }
        if (isParent)
        {
            // worldPositionStays true keeps the world position that was just set.
            gos[0].transform.SetParent(local, true);
        }
        gos[0].gameObject.SetActive(true);
    }
}
