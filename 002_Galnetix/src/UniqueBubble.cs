/*
 * Holds a list of GameObjects in m_uniqueList and defines no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class UniqueBubble : MonoBehaviour
{
    public List<GameObject> m_uniqueList;

}
