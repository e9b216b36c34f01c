using MVP;

/// <summary>
/// The lobby's chat channel: ChatStart joins it, ChatStop leaves it and SendChatMessage sends a
/// line into it. The lines that come back reach ModelManager.ReactiveChat through the network
/// manager's chat packets.
/// </summary>
public class ChatManager
{
    private static ChatManager _ChatManager;
    public static ChatManager m_ChatManager
    {
        get
        {
            if (_ChatManager == null)
            {
                _ChatManager = new ChatManager();
            }
            return _ChatManager;
        }
    }

    /// <summary>
    /// True between ChatStart and ChatStop.
    /// </summary>
    public bool ischatStart { get; private set; }

    public void ChatStart()
    {
        MonoSingleton<NetworkManager>.Instance.ChatJoin(new ixtaro.CSChatJoin());
        ischatStart = true;
    }

    public void ChatStop()
    {
        if (!ischatStart)
        {
            return;
        }
        MonoSingleton<NetworkManager>.Instance.ChatLeave(new ixtaro.CSChatLeave());
        ischatStart = false;
    }

    public void SendChatMessage(ixtaro.ChatType chatType, string message)
    {
        var request = new ixtaro.CSChatMessage();
        request.chat_type = chatType;
        request.chat_typeSpecified = true;
        request.msg = message;
        MonoSingleton<NetworkManager>.Instance.SendChatMessage(request);
    }
}
