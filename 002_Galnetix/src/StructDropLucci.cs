using UnityEngine;

/// <summary>
/// 드랍 테이블들을 여기에 정의해 놓으세요
/// 나중을 위해 큰 구조를 변경하느니 그냥 여기에 집어 놓으세요.
/// </summary>
public struct StructDropLucci
{
    /// <summary>
    /// Identifies the lucci pack this row belongs to; the m_30xx fields are per-id counts named by
    /// their ids.
    /// </summary>
    public int reward_lucci_id;      // _stage_lucci_pack_info.reward_lucci_id
    public int m_3034;
    public int m_3033;
    public int m_3032;
    public int m_3031;
    public int m_3030;
    public int m_3029;
    public int m_count;
    public int sum;

    /// <summary>
    /// 스테이지 재화 정보
    /// </summary>
    public StructDropLucci(int pRewardLucci, int p3034, int p3033, int p3032, int p3031, int p3030, int p3029, int count, int pSum)
    {
        reward_lucci_id = pRewardLucci;
        m_3034 = p3034;
        m_3033 = p3033;
        m_3032 = p3032;
        m_3031 = p3031;
        m_3030 = p3030;
        m_3029 = p3029;
        m_count = count;
        sum = pSum;
    }
}
