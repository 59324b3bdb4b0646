using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pool: Spawn hands out a hidden instance of the prefab again before making a new one;
/// SetHideAll hides every instance before a scene change.
/// </summary>
public class ResourcePool : Singleton<ResourcePool>
{
    private readonly Dictionary<GameObject, List<Transform>> pool = new Dictionary<GameObject, List<Transform>>();

    public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        List<Transform> list;
        if (!pool.TryGetValue(prefab, out list))
        {
            list = new List<Transform>();
            pool[prefab] = list;
        }
        list.RemoveAll(t => t == null);
        Transform tf = list.Find(t => !t.gameObject.activeSelf);
        if (tf == null)
        {
            tf = Object.Instantiate(prefab).transform;
            list.Add(tf);
        }
        tf.position = pos;
        tf.gameObject.SetActive(true);
        return tf;
    }

    public void SetHideAll()
    {
        foreach (List<Transform> list in pool.Values)
        {
            list.RemoveAll(t => t == null);
            list.ForEach(t => t.gameObject.SetActive(false));
        }
    }
}
