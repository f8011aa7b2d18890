/*
 * Maps integer ids to GameObjects by list index; GetById returns null outside the list, and the
 * generic overload fetches the component named after T.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_IdObjectCollection : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> m_Objects;

    public GUI_IdObjectCollection()
    {
    }

    public GameObject GetById(int id)
    {
        if (id >= 0 && id < m_Objects.Count)
        {
            return m_Objects[id];
        }

        return null;
    }

    public T GetById<T>(int id) where T : class
    {
        return m_Objects[id].GetComponent(typeof(T).Name) as T;
    }
}
