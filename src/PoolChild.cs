/*
 * Marks a pooled object with its kind and remembers its pool and prefab scale. Whenever the object
 * is disabled, it jumps back to the pool's position and original scale, but its parent is left
 * unchanged.
 */
using UnityEngine;

public class PoolChild : MonoBehaviour
{
    private ObjectKind kind;
    private Transform parent;
    private Vector3 scale;

    private void OnDisable()
    {
        Return();
    }

    void Return()
    {
        transform.position = parent.position;
        transform.localScale = scale;
    }

    public void Init(ObjectKind groupKind, Transform groupParent, Vector3 groupScale)
    {
        kind = groupKind;
        parent = groupParent;
        scale = groupScale;
    }

    public ObjectKind GetKind()
    {
        return kind;
    }
}
