/*
 * Lends the lane objects. getPoolObject returns the first inactive pooled object with the
 * requested tag; failing that, it clones prefabs[index], inactive and under the pool, and adds it
 * to the list. The caller activates it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses the lane's objects; prefabs are indexed as GamePlay.getObjectState.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    private static ObjectPool _instance;
    public GameObject[] prefabs;
    public List<GameObject> pooledObjects = new List<GameObject>();

    public static ObjectPool instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<ObjectPool>();
            }
            return _instance;
        }
    }

    public GameObject getPoolObject(string tag, int index)
    {
        foreach (GameObject g in pooledObjects)
        {
            // A free object is matched by tag alone, and index only picks the prefab to clone, so
            // both must name the same kind.
            if (!g.activeSelf && g.tag == tag)
                return g;
        }
        GameObject obj = Instantiate(prefabs[index]);
        obj.SetActive(false);
        obj.transform.SetParent(transform, false);
        pooledObjects.Add(obj);
        return obj;
    }
}
