/*
 * Scroll-list cell that shows one chat line; SetChatText replaces its label text.
 */
using UnityEngine.UI;


// 채팅 메세지 아이템
public class ChatMessageItem : GalvaTor.Custom_Scrollrect_Item
{
    [TransformPath("Text_ChatText")]
    public Text text_Chat;

    public void SetChatText(string _text)
    {
        text_Chat.text = _text;
    }
}
