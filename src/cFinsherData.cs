/*
 * Holds finisher objects by body index and returns the one for a body, falling back to slot 0 when
 * the index is past the array or the slot is empty.
 */
using UnityEngine;
using Library.Common;
using Library.DesignPattern;

public class cFinsherData : MonoBehaviour {

    [SerializeField] private GameObject[] m_Object = new GameObject[4];
    [SerializeField] private GameObject[] m_SubObject = new GameObject[4];

    public GameObject GetFinisherObject(int _body)
    {
        if (_body >= m_Object.Length)
        {
            return m_Object[0];
        }

        if (m_Object[_body] == null)
        {
            return m_Object[0];
        }

        return m_Object[_body];
    }
}
