/// <summary>
/// One line of the lobby chat list: its measured height, its formatted text and the kind of
/// message it came from.
/// </summary>
public struct LobbyChatData
{
    public float cellHeight;
    public string viewText;
    public protocolib.ReactiveChatController.CHAT_TYPE chatType;
}
