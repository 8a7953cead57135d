using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of a prefab under this object: Get takes a free one or makes a new one,
/// Clear hides all used ones and frees them.
/// </summary>
public class ObjectPool<T> : MonoBehaviour where T : Component
{
    public T prefab;
    protected List<T> m_usedList = new List<T>();
    protected List<T> m_freeList = new List<T>();

    public T Get()
    {
        T item;
        if (m_freeList.Count > 0)
        {
            item = m_freeList[m_freeList.Count - 1];
            m_freeList.RemoveAt(m_freeList.Count - 1);
        }
        else
        {
            item = Instantiate(prefab, transform);
        }
        m_usedList.Add(item);
        return item;
    }

    public void Clear()
    {
        foreach (T item in m_usedList)
        {
            item.gameObject.SetActive(false);
            m_freeList.Add(item);
        }
        m_usedList.Clear();
    }
}
