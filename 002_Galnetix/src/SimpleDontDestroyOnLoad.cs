/*
 * Keeps this GameObject alive across scene loads once its Start runs.
 */
using UnityEngine;


public class SimpleDontDestroyOnLoad : MonoBehaviour
{
    void Start()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);
    }
}
