/*
 * Keeps a coin total as a plain long beside a TEA-encrypted copy of its bytes, and once per frame
 * checks the copy against the total before adding 23300. A mismatch, like the one the B key causes
 * by overwriting only the total, logs both values and stops the loop.
 */
using System.Collections;
using UnityEngine;

public class EncryptSample : MonoBehaviour
{
    private long m_value = 0;
    private byte[] m_checkValue = null;
    private bool end;
    private uint[] m_cryptKey = { 0x00000001, 0x00000002, 0x00000003, 0x00000004 };

    private void Start()
    {
        StartCoroutine(AddCoinCoroutine());
    }

    private IEnumerator AddCoinCoroutine()
    {
        while (!end)
        {
            AddCoin(23300);

            yield return null;
        }
        yield return null;
    }

    private void AddCoin(long value)
    {
        // Zero is only a placeholder; on the first call the first branch runs, so it is never
        // compared.
        long beforeValue = 0;
        if (m_checkValue != null)
        {
            beforeValue = GetReturnValue(m_checkValue);
        }

        //초기화되있음 초기화
        if (m_value == 0 && m_checkValue == null)
        {
            //초기화
            m_value = 0;
            //첫값 셋팅
            AddValue(value);

            Debug.Log("첫값 셋팅 " + value);
        }
        else { 
            // The decrypted copy must equal the total: after three calls both hold 69900, and the
            // fourth call makes 93200.
            if (m_value == beforeValue)
            {
                AddValue(value);

                Debug.Log("확인후 맞음 " + m_value);
            }
            //cheat 처리
            else
            {
                Debug.Log("뭐가 이상해 m_value : " + m_value + " beforeValue : " + beforeValue);
                end = true;
            }
        }
    }

    private void AddValue(long value)
    {
        m_value += value;

        byte[] checkValue = System.BitConverter.GetBytes(m_value);
        VallaDor.CryptTEA.EncryptSimple(checkValue, 0, 8, m_cryptKey);
        m_checkValue = checkValue;
    }


    private long GetReturnValue(byte[] value)
    {
        byte[] deby = null;
        deby = (byte[])value.Clone();
        VallaDor.CryptTEA.DecryptSimple(deby, 0, 8, m_cryptKey);
        return System.BitConverter.ToInt64(deby, 0);
    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            end = true;
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            // Only the plain total changes, so the next AddCoin decrypts a different value and
            // ends the loop.
            m_value = 2000000;
        }
    }
}
