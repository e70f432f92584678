using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of a prefab under one parent and hands them out again.
/// </summary>
public class ObjectPool<T> where T : Component
{
    private T prefab;
    private string name;
    private Transform parent;
    private int growBy;

    private Stack<T> pool;

    public ObjectPool(T prefab, string name, Transform parent, int count, int growBy)
    {
        this.prefab = prefab;
        this.name = name;
        this.parent = parent;
        this.growBy = growBy;

        pool = new Stack<T>();
        Grow(count);
    }

    void Grow(int count)
    {
        for (int i = 0; i < count; i++)
        {
            T item = Object.Instantiate(prefab, parent);
            item.name = name;
            item.gameObject.SetActive(false);
            pool.Push(item);
        }
    }

    public T Pop(bool active)
    {
        if (pool.Count == 0)
        {
            Grow(growBy);
        }

        T item = pool.Pop();
        // Last among its siblings, so it draws over the items taken before it.
        item.transform.SetAsLastSibling();
        item.gameObject.SetActive(active);
        return item;
    }

    public void Push(T item)
    {
        item.gameObject.SetActive(false);
        pool.Push(item);
    }
}
