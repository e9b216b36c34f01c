/// <summary>
/// Item message row: take and use hold the text shown for picking up and using the item.
/// </summary>
public struct StructItemSpeech
{
    public int m_id;
    public int m_type;
    public string m_take;
    public string m_use;

    public StructItemSpeech(int id, int type, string take, string use)
    {
        m_id = id;
        m_type = type;
        m_take = take;
        m_use = use;
    }
}
