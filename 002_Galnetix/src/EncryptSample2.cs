/*
 * Adds 23300 to an EncryptLong once per frame and logs it until Tab is pressed; the + operator
 * calls AddValue, which checks the encrypted copy first.
 */
using System.Collections;
using UnityEngine;

public class EncryptSample2 : MonoBehaviour
{
    private bool end;
    private EncryptLong m_coin = new EncryptLong();

    private void Start()
    {
        StartCoroutine(AddCoinCoroutine());
    }

    private IEnumerator AddCoinCoroutine()
    {
        while (!end)
        {
            m_coin += 23300;
            Debug.Log(m_coin);
            yield return null;
        }
        yield return null;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            end = true;
        }
    }
}
