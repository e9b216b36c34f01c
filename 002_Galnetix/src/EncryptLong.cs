using UnityEngine;

/// <summary>
/// A long counter that keeps an encrypted shadow copy of its value; every change first compares the
/// value with the decrypted copy and on mismatch clears the value and blocks all further additions.
/// </summary>
public class EncryptLong
{
    /// <summary>
    /// Static and shared by every instance, so all counters encrypt with the same key.
    /// </summary>
    private static uint[] m_cryptKey = { 0x00000001, 0x00000002, 0x00000003, 0x00000004 };

    public EncryptLong()
    {
        m_value = 0;
        m_checkValue = null;
        isCanAddValue = true;
    }

    public long m_value { get; private set; }
    private byte[] m_checkValue = null;

    //해킹여부 판단점
    private bool isCanAddValue = true;

    /// <summary>
    /// m_value 의 값이 정상인지 확인
    /// </summary>
    /// <returns>정상: True, 비정상: False</returns>
    public bool IsNonHacking()
    {
        return isCanAddValue;
    }

    /// <summary>
    /// m_value의 값 체크후 비정상함수이면 invaild
    /// </summary>
    public void CheckHack()
    {
        //초기화 상태면 return
        if (m_value == 0)
        {
            return;
        }

        // Adding zero runs the comparison without changing a matching value.
        AddValue(0);

        if (!isCanAddValue)
        {
            m_value = 0;
        }
    }

    /// <summary>
    /// m_value의 값을 증가하는 함수, 해킹 확인 (값 검증 로직)
    /// 검증 방식 : 
    /// 1. 값이 0이면 (초기화) 값을 셋팅하고 checkValue에 암호화 저장
    /// 2. 저장해논 m_checkValue를 복호화 시킨뒤 비교후 현재 m_value와 같은 값이면 추가
    /// 3. m_checkValue의 값 복호화시 m_value의 값과 다른 값이 나온다면 false(비정상값, 오류)
    /// </summary>
    public EncryptLong AddValue(long value)
    {
        //정상적인 실행 구문인지 확인 (비정상은 isCanAddValue = false 후 플레그 변경으로 인해 리턴됨)
        //비정상 계산으로 false 인 경우는 리턴 시키고 값은 유지
        if (!isCanAddValue)
        {
            return this;
        }
        //아래 조건문에서 비교 할 중간값
        long beforeValue = 0;
        //중간값 가져오기
        if (m_checkValue != null)
        {
            // Decrypts a copy, so the stored shadow bytes stay encrypted.
            beforeValue = GetReturnValue(m_checkValue);
        }

        //초기화
        if (m_value == 0 && m_checkValue == null)
        {
            m_value += value;

            // BitConverter uses machine byte order, and GetReturnValue reads with the same order,
            // so the round trip matches on a given machine.
            byte[] checkValue = System.BitConverter.GetBytes(m_value);
            VallaDor.CryptTEA.EncryptSimple(checkValue, 0, 8, m_cryptKey);
            m_checkValue = checkValue;
        }
        else
        {
            //중간값과 현재 m_value의 값 비교
            if (m_value == beforeValue)
            {
                m_value += value;

                byte[] checkValue = System.BitConverter.GetBytes(m_value);
                VallaDor.CryptTEA.EncryptSimple(checkValue, 0, 8, m_cryptKey);
                m_checkValue = checkValue;
            }
            //cheat 처리
            else
            {
                // The flag is never set back to true here, so once tripped every later AddValue
                // returns without changing anything.
                isCanAddValue = false;
                Debug.LogError("해킹감지!!!!");
                m_value = 0;
            }
        }

        return this;
    }

    //리턴값을 복호화 하고 return
    private long GetReturnValue(byte[] value)
    {
        byte[] deby = null;
        deby = (byte[])value.Clone();
        VallaDor.CryptTEA.DecryptSimple(deby, 0, 8, m_cryptKey);
        return System.BitConverter.ToInt64(deby, 0);
    }

    public override string ToString()
    {
        return string.Empty + m_value;
    }

    /// <summary>
    /// Changes m_value without updating the shadow copy, so the next AddValue or CheckHack sees a
    /// mismatch and resets the value to 0, unless the value set equals the shadow.
    /// </summary>
    public void SetValue(long value)
    {
        m_value = value;
    }

    //연산자
    public static EncryptLong operator +(EncryptLong c1, long c2)
    {
        // Returns the same instance, so c += n changes this object in place rather than making a
        // new one.
        return c1.AddValue(c2);
    }

    public static long operator *(EncryptLong c1, double c2)
    {
        // Multiplies in double, then truncates the product: 10 * 1.9 gives 19.
        return (long)(c1.m_value * c2);
    }
    public static long operator *(EncryptLong c1, long c2)
    {
        Debug.Log(c1.m_value + " long " + c2);
        return c1.m_value * c2;
    }
    public static long operator *(EncryptLong c1, float c2)
    {
        Debug.Log(c1.m_value + " float " + c2);
        // Multiplies in float first, so large values lose precision before the cast back to long.
        return (long)(c1.m_value * c2);
    }
    public static long operator *(EncryptLong c1, int c2)
    {
        Debug.Log(c1.m_value + " int " + c2);
        return c1.m_value * c2;
    }

    public static bool operator >(EncryptLong c1, long c2)
    {
        return c1.m_value > c2;
    }
    public static bool operator <(EncryptLong c1, long c2)
    {
        return c1.m_value < c2;
    }
    public static bool operator >(EncryptLong c1, int c2)
    {
        return c1.m_value > c2;
    }
    public static bool operator <(EncryptLong c1, int c2)
    {
        return c1.m_value < c2;
    }
    public static bool operator >= (EncryptLong c1, long c2)
    {
        return c1.m_value >= c2;
    }
    public static bool operator <=(EncryptLong c1, long c2)
    {
        return c1.m_value <= c2;
    }
    public static bool operator >=(EncryptLong c1, int c2)
    {
        return c1.m_value >= c2;
    }
    public static bool operator <=(EncryptLong c1, int c2)
    {
        return c1.m_value <= c2;
    }
}
