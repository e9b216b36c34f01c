/*
 * Drives the lobby chat popup, which shows chat messages in a recycling scroll list under three
 * tabs: one tab holds every kept message, and the other two hold only shouts or only system
 * messages. When the show animation ends, it wires the buttons and loads the cell prefab. It then
 * formats and measures every message already in the ModelManager's ReactiveChat collection and
 * subscribes to additions, so new messages are formatted, filed and appended once that first pass
 * has finished. Formatting writes the wrapped rich text and the row height back onto each chat
 * entry, so later opens reuse them. The scroll rect pulls counts, heights and cells through the
 * interface methods, which read the list chosen by chatType.
 */
using System.Collections.Generic;
using protocolib;
using UnityEngine.UI;
using Galnetix;
using MVP;
using TMPro;
using UniRx;
using UnityEngine;
using System.Collections;

public class ChatLobbyPresenter : AnimatorPresenterBase, GalvaTor.ICustom_Scrollrect
{
    [TransformPath("AniRoot/TopBar/Button_Exit")]
    public Button button_Exit;
    [TransformPath("AniRoot/BottomBar/Button_SendChat")]
    public Button button_SendChat;
    [TransformPath("AniRoot/TopBar/Button_Synthesis")]
    public Button button_Synthesis;
    [TransformPath("AniRoot/TopBar/Button_Normal")]
    public Button button_Normal;
    [TransformPath("AniRoot/TopBar/Button_System")]
    public Button button_System;

    [TransformPath("AniRoot/TopBar/Button_Synthesis/Active")]
    public GameObject gameObject_Synthesis_Able;
    [TransformPath("AniRoot/TopBar/Button_Synthesis/Disactive")]
    public GameObject gameObject_Synthesis_Disable;

    [TransformPath("AniRoot/TopBar/Button_Normal/Active")]
    public GameObject gameObject_Normal_Able;
    [TransformPath("AniRoot/TopBar/Button_Normal/Disactive")]
    public GameObject gameObject_Normal_Disable;

    [TransformPath("AniRoot/TopBar/Button_System/Active")]
    public GameObject gameObject_System_Able;
    [TransformPath("AniRoot/TopBar/Button_System/Disactive")]
    public GameObject gameObject_System_Disable;

    [TransformPath("AniRoot/TopBar/Button_Synthesis/Active/Text_Synthesis")]
    public TextMeshProUGUI text_Synthesis_Able;
    [TransformPath("AniRoot/TopBar/Button_Synthesis/Disactive/Text_Synthesis")]
    public TextMeshProUGUI text_Synthesis_Disable;

    [TransformPath("AniRoot/TopBar/Button_Normal/Active/Text_Normal")]
    public TextMeshProUGUI text_Normal_Able;
    [TransformPath("AniRoot/TopBar/Button_Normal/Disactive/Text_Normal")]
    public TextMeshProUGUI text_Normal_Disable;

    [TransformPath("AniRoot/TopBar/Button_System/Active/Text_System")]
    public TextMeshProUGUI text_System_Able;
    [TransformPath("AniRoot/TopBar/Button_System/Disactive/Text_System")]
    public TextMeshProUGUI text_System_Disable;

    [TransformPath("AniRoot/BottomBar/Button_SendChat/Nomal/Text_SendChat")]
    public TextMeshProUGUI text_SendChat;

    [TransformPath("AniRoot/BottomBar/ChatType/Text_ChatType")]
    public TextMeshProUGUI text_ChatType;

    [TransformPath("AniRoot/TopBar/Megaphone/Text_Megaphone")]
    public TextMeshProUGUI text_Megaphone;

    [TransformPath("AniRoot/CenterArea/Text_TempText")]
    public Text text_TempText;

    [TransformPath("AniRoot/BottomBar/InputField")]
    public InputField input_Chat;

    /// <summary>
    /// The scroll rect calls back into this presenter for counts, sizes and cells once
    /// Set_Controller has attached it as the data source.
    /// </summary>
    [TransformPath("AniRoot/CenterArea/ChatList")]
    public GalvaTor.Custom_Scrollrect m_scroll;
    /// <summary>
    /// Prefab component loaded from Resources and handed to Add_Item as the template for every
    /// cell. It is null until the first show and is reset on hide.
    /// </summary>
    ChatMessageItem scrollItem;

    /// <summary>
    /// Every filed message in arrival order; backs the SYNTHESIS tab. Entries are copies of a value
    /// type, so later edits to a chat entry don't reach them.
    /// </summary>
    List<LobbyChatData> chatDataList = new List<LobbyChatData>();
    /// <summary>
    /// Shouts only; backs the NORMAL tab.
    /// </summary>
    List<LobbyChatData> normalList = new List<LobbyChatData>();
    /// <summary>
    /// Notices, advertisements and any other type SaveChatData doesn't drop; backs the SYSTEM tab.
    /// </summary>
    List<LobbyChatData> systemList = new List<LobbyChatData>();

    /// <summary>
    /// Holds the ReactiveChat add subscription. It is made fresh in GetChatData and disposed in
    /// RemoveEvent.
    /// </summary>
    CompositeDisposable _chatMessageDisposable;

    /// <summary>
    /// False from open until GetCellHeightTotal has filed the whole history. CoroutineGetChatData
    /// waits on it so a live message can't land before older ones.
    /// </summary>
    bool _isEndSaveText;

    public override IEnumerator OnLayoutBeforeOpen(bool asInstant)
    {
        _isEndSaveText = false;
        // Detaches this presenter as the scroll's source while the lists are refilled.
        // GetCellHeightTotal, or the first live message, attaches it again.
        m_scroll.Set_Controller(null, false);
        OpenChatPopup();
        yield return MainThreadDispatcher.StartCoroutine(base.OnLayoutBeforeOpen(asInstant));
    }

    private enum CHATPOPUP_SELECT_TOPBUTTON
    {
        INIT,
        SYNTHESIS,
        NORMAL,
        SYSTEM,
    }

    /// <summary>
    /// Starts as INIT, the enum's first member, so the first ChangeChatTypeData call always passes
    /// its same-tab guard. The value survives hide and reopen.
    /// </summary>
    CHATPOPUP_SELECT_TOPBUTTON chatType;

    // 채팅 팝업 열기
    public void OpenChatPopup()
    {
        // 채팅 팝업 열었을 때 채팅 관련 Text 로컬라이징 진행{ 합성, 일반, 시스템, 보내기 }
        LocalizingText();

        // If chatType is already SYNTHESIS from an earlier open, ChangeChatTypeData returns at
        // once and leaves buttons and scroll as they were.
        ChangeChatTypeData(CHATPOPUP_SELECT_TOPBUTTON.SYNTHESIS);
    }

    public void OnAnimationShowDone()
    {
        // The channel is started only once; SendChat refuses to send while ischatStart is false.
        if(!ChatManager.m_ChatManager.ischatStart)
        {
            ChatManager.m_ChatManager.ChatStart();
        }

        // 버튼 이벤트 리스터 등록
        SetEvent();

        // Scrollrect에 추가할 텍스트 아이템 로드
        GetScrollItem();

        // 채팅에 표시할 전체 메시지 값 가져오기
        GetTotalChatData();

        // 이벤트 리스너
        GetChatData();

        // The history pass above runs before the subscription exists and sets _isEndSaveText, so
        // messages added later are appended after the existing ones.
        base.OnAnimationShowDone();
    }

    public void OnAnimationHideDone()
    {
        // Disposing the subscription and stripping all listeners keeps the next show's SetEvent
        // from stacking duplicate handlers.
        RemoveEvent();
        
        systemList.Clear();
        normalList.Clear();
        chatDataList.Clear();

        // Clearing the prefab forces GetScrollItem to load it again on the next show; until then
        // GetItem returns null.
        scrollItem = null;

        base.OnAnimationHideDone();
    }

    public void Close()
    {
        SoundManager.Instance.PlaySound("ef_002");
        base.Close();
    }

    // 채팅 관련 Text 로컬라이징 하기
    private void LocalizingText()
    {
        // 합성 On Off Button Off Button에 합성 텍스트에 글 입력
        text_Synthesis_Able.text = I18N.Get("LOBBYCHAT:SYNTHESIS");
        text_Synthesis_Disable.text = I18N.Get("LOBBYCHAT:SYNTHESIS");

        // 일반 On Off Button Off Button에 일반 텍스트에 글 입력
        text_Normal_Able.text = I18N.Get("LOBBYCHAT:NORMAL");
        text_Normal_Disable.text = I18N.Get("LOBBYCHAT:NORMAL");

        // 시스템 On Off Button Off Button에 시스템 텍스트에 글 입력
        text_System_Able.text = I18N.Get("LOBBYCHAT:SYSTEM");
        text_System_Disable.text = I18N.Get("LOBBYCHAT:SYSTEM");

        // 보내기 버튼 보내기 텍스트에 글 입력
        text_SendChat.text = I18N.Get("LOBBYCHAT:SENDCHAT");
    }

    // 스크롤뷰에 추가할 아이템 로드
    private void GetScrollItem()
    {
        // The prefab is loaded at most once per show cycle.
        if (scrollItem != null)
        {
            return;
        }

        scrollItem = ((GameObject)Resources.Load("ChatMessageItem")).GetComponent<ChatMessageItem>();

        // Fonts are swapped on the loaded prefab object before any cell is made from it.
        MonoSingleton<FontResourceManager>.Instance.ReplaceTMProFont(scrollItem.gameObject);
    }

    // 버튼에 이벤트 등록하기
    void SetEvent()
    {
        // Listeners are added on every show and removed in RemoveEvent on hide.
        button_SendChat.onClick.AddListener(SendChat);
        button_Exit.onClick.AddListener(Close);
        button_Normal.onClick.AddListener(OnClickNormal);
        button_Synthesis.onClick.AddListener(OnClickSynthesis);
        button_System.onClick.AddListener(OnClickSystem);
    }

    void RemoveEvent()
    {
        // Null before the first GetChatData call.
        if( _chatMessageDisposable != null)
        {
            _chatMessageDisposable.Dispose();
        }

        button_SendChat.onClick.RemoveAllListeners();
        button_Exit.onClick.RemoveAllListeners();
        button_Normal.onClick.RemoveAllListeners();
        button_Synthesis.onClick.RemoveAllListeners();
        button_System.onClick.RemoveAllListeners();
    }

    void GetTotalChatData()
    {
        GetCellHeightTotal(Singleton<ModelManager>.Instance.ReactiveChat);
    }

    // 채팅 보내기
    private void SendChat()
    {
        // The click sound plays even when the checks below reject the message.
        SoundManager.Instance.PlaySound("ef_001");

        // 채팅 채널이 생성되지 않았으면 채팅을 보내지 않는다.
        if(!ChatManager.m_ChatManager.ischatStart)
        {
            return;
        }

        // Text 내용이 아무것도 없으면 채팅을 보내지 않는다.
        if(string.IsNullOrEmpty(input_Chat.text.Trim()))
        {
            // Whitespace-only input is rejected, but the text sent below is the untrimmed input.
            return;
        }

        // 외치기 메시지로 보내본다
        ChatManager.m_ChatManager.SendChatMessage(ixtaro.ChatType.CT_SHOUT, input_Chat.text);

        // Text 내용을 삭제 시킨다.
        input_Chat.text = string.Empty;
    }

    // 채팅 채널에 있는 메시지 데이터 가져오기
    void GetChatData()
    {
        // A new container each show; the previous one was disposed by RemoveEvent.
        _chatMessageDisposable = new CompositeDisposable();

        // 챗 메시지 모델 관리 클래스에 있는 리액티브 컬렉션에 데이터가 추가되면 실행하는 이벤트 등록시킨다.
        _chatMessageDisposable.Add(
            Singleton<ModelManager>.Instance.ReactiveChat.ObserveAdd()
            .Subscribe(data =>
            {
                // Every tab takes shouts, notices and advertisements, since SaveChatData files each
                // message into every list it belongs to, including lists of hidden tabs.
                switch (chatType)
                {
                    // 합성
                    case CHATPOPUP_SELECT_TOPBUTTON.SYNTHESIS:
                        // Team, emoticon and countdown additions never start a coroutine, which
                        // matches SaveChatData dropping those types.
                        if (data.Value.chatType.Value == ReactiveChatController.CHAT_TYPE.CT_SHOUT
                            || data.Value.chatType.Value == ReactiveChatController.CHAT_TYPE.CT_NOTICE
                            || data.Value.chatType.Value == ReactiveChatController.CHAT_TYPE.CT_ADVERTISEMENT)
                        {
                            Debug.Log(data.Value.message.Value);
                            // Each accepted message gets its own coroutine, which waits for the
                            // history pass before filing.
                            MainThreadDispatcher.StartCoroutine(CoroutineGetChatData(data.Value));
                        }
                        break;

                    // 일반
                    case CHATPOPUP_SELECT_TOPBUTTON.NORMAL:
                        if (data.Value.chatType.Value == ReactiveChatController.CHAT_TYPE.CT_SHOUT
                            || data.Value.chatType.Value == ReactiveChatController.CHAT_TYPE.CT_NOTICE
                            || data.Value.chatType.Value == ReactiveChatController.CHAT_TYPE.CT_ADVERTISEMENT)
                        {
                            Debug.Log(data.Value.message.Value);
                            MainThreadDispatcher.StartCoroutine(CoroutineGetChatData(data.Value));
                        }
                        break;

                    // 시스템
                    case CHATPOPUP_SELECT_TOPBUTTON.SYSTEM:
                        if (data.Value.chatType.Value == ReactiveChatController.CHAT_TYPE.CT_SHOUT
                            || data.Value.chatType.Value == ReactiveChatController.CHAT_TYPE.CT_NOTICE
                            || data.Value.chatType.Value == ReactiveChatController.CHAT_TYPE.CT_ADVERTISEMENT)
                        {
                            Debug.Log(data.Value.message.Value);
                            MainThreadDispatcher.StartCoroutine(CoroutineGetChatData(data.Value));
                        }
                        break;
                }
            }
        ));
    }

    /// <summary>
    /// Waits one frame at a time until the history pass is done. It then always measures the
    /// message, unlike GetCellHeightTotal, files it, and refreshes the scroll.
    /// </summary>
    private IEnumerator CoroutineGetChatData(ixtaro.ReactiveChat data)
    {
        while(!_isEndSaveText)
        {
            yield return null;
        }

        GetCellHeight(data, true);
        SaveChatData(data);

        // Count 1 means this is the first message the popup holds, so the scroll has no source yet
        // and is attached here.
        if (chatDataList.Count == 1)
        {
            m_scroll.Set_Controller(this, true);
        }

        if (chatDataList.Count > 1)
        {
            // With more entries, the list reloads. It snaps to the bottom only if the user isn't
            // dragging and was already at the end, so reading older lines isn't interrupted.
            m_scroll.ReloadData();

            // 드래그 중이 아니고, 스크롤 위치가 하단이면 스크롤을 하단으로 고정합니다.
            if (m_scroll.isDrag == false && m_scroll.isScrollEnd)
            {
                m_scroll.SetScrollBottom();
            }
        }
    }

    /// <summary>
    /// Reuses the cached text and height on an entry when both are set, and measures it otherwise.
    /// Then it files every entry.
    /// </summary>
    private void GetCellHeightTotal(UniRx.ReactiveCollection<ixtaro.ReactiveChat> _ReactiveChat)
    {
        for (int i = 0, count = _ReactiveChat.Count; i < count; i++)
        {
            if (string.IsNullOrEmpty(_ReactiveChat[i].showChatMessage.Value) || _ReactiveChat[i].chatHeight.Value <= 0.0f)
            {
                GetCellHeight(_ReactiveChat[i], false);
            }

            SaveChatData(_ReactiveChat[i]);
        }

        // SaveChatData 함수 호출 끝난 것을 알려준다.
        _isEndSaveText = true;

        // With an empty collection the source stays detached; the first live message attaches it.
        if (_ReactiveChat.Count > 0)
        {
            m_scroll.Set_Controller(this, true);

            m_scroll.ReloadData();
            m_scroll.SetScrollBottom();
        }
    }

    /// <summary>
    /// Builds the plain line, measures it in text_TempText, and finds wrap points from
    /// per-character widths. It inserts line breaks into the message, then writes the colored
    /// display text and row height back to the entry.
    /// </summary>
    private void GetCellHeight(ixtaro.ReactiveChat data, bool isSaved = false)
    {
        string text = string.Empty;
        // Only shouts have a prefix before the message. For notices and advertisements the offset
        // stays 0 and the text is the raw message.
        int nickNameLength = 0;
        string message = data.message.Value;
        string userName = data.userName.Value;
        switch (data.chatType.Value)
        {
            // 외치기일 경우
            case ReactiveChatController.CHAT_TYPE.CT_SHOUT:
                // Escaping happens before measuring, so the measured characters match the ones
                // shown.
                message = EscapeRichText(message);
                userName = EscapeRichText(userName);

                text = string.Format("[{0}] {1} : {2}",
                    I18N.Get("LOBBYCHAT:NORMAL"), userName, message);

                // Counts the characters of "[label] name : " so wrap indices in the full line can
                // be shifted into the message alone.
                nickNameLength = string.Format("[{0}] {1} : ",
                    I18N.Get("LOBBYCHAT:NORMAL"), userName).ToCharArray().Length;
                break;

            // 공지일 경우
            case ReactiveChatController.CHAT_TYPE.CT_NOTICE:
                text = string.Format("{0}",
                    data.message.Value);
                break;
            case ReactiveChatController.CHAT_TYPE.CT_ADVERTISEMENT:

                text = string.Format("{0}",
                    data.message.Value);
                break;

            default:
                // Other types return here, leaving the entry's cached text and height unchanged.
                return;
        }

        text_TempText.text = text;
        float height = text_TempText.preferredHeight;
        Stack<int> returnStack = new Stack<int>();
        float cellSum = 0.0f;

        // Per-character widths come from the layout generator of the text just assigned.
        UICharInfo[] charArray = text_TempText.cachedTextGeneratorForLayout.GetCharactersArray();
        for (int i = 0, count = charArray.Length; i < count; i++)
        {
            cellSum += charArray[i].charWidth;
            // Each time the running width passes 850, the index before the current character is
            // pushed as a break, and counting restarts from that character's width. With 10-wide
            // characters, index 85 reaches 860 and pushes 84; counting restarts at 10, and index
            // 170 pushes 169.
            if (cellSum > 850.0f)
            {
                cellSum = charArray[i].charWidth;
                returnStack.Push(i - 1);
            }
        }

        int enterCount = returnStack.Count;
        string msgText = message;

        for (int i = 0, count = enterCount; i < count; i++)
        {
            // Popping the last break first inserts from the end, so earlier indices stay valid.
            // With a 20-character prefix, the breaks 169 and 84 above become inserts at 149, then
            // 64.
            int nextIndex = returnStack.Pop() - nickNameLength;
            msgText = msgText.Insert(nextIndex, "\n");
        }

        switch (data.chatType.Value)
        {
            case ReactiveChatController.CHAT_TYPE.CT_SHOUT:
                // Row height is preferredHeight times (breaks + 1); two breaks give three times
                // the height.
                data.chatHeight.Value = text_TempText.preferredHeight * (enterCount + 1);
                // Shouts show a tinted label and name around the wrapped message. Advertisements
                // and notices wrap the whole message in a single color tag.
                data.showChatMessage.Value = string.Format("<color=#97deff>[{0}]</color> <color=#ffc600>{1}</color> : {2}",
                    I18N.Get("LOBBYCHAT:NORMAL"), userName, msgText);
                break;
            case ReactiveChatController.CHAT_TYPE.CT_ADVERTISEMENT:
                data.chatHeight.Value = text_TempText.preferredHeight * (enterCount + 1);
                data.showChatMessage.Value = string.Format("<color=#00ffc6>{0}</color>",
                    msgText);
                break;
            case ReactiveChatController.CHAT_TYPE.CT_NOTICE:
            default:
                data.chatHeight.Value = text_TempText.preferredHeight * (enterCount + 1);
                data.showChatMessage.Value = string.Format("<color=#ff6000>{0}</color>",
                    msgText);
                break;
        }
         
    }

    // 플레이어가 입력한 텍스트가 리치 텍스트 태그로 해석되지 않도록 '<' 뒤에 폭이 없는 문자를 넣는다.
    private static string EscapeRichText(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        // "a<b>" becomes "a<", a zero-width space, then "b>", which the text renderer no longer
        // reads as a tag. Null or empty input is returned as is.
        return value.Replace("<", "<\u200B");
    }

    private void SaveChatData(ixtaro.ReactiveChat data)
    {
        // LobbyChatData is a value type filled field by field, so each list stores its own copy.
        LobbyChatData addData;
        addData.cellHeight = data.chatHeight.Value;
        addData.viewText = data.showChatMessage.Value;
        addData.chatType = data.chatType.Value;

        // Shouts go to normalList, and notices, advertisements and other types go to systemList.
        switch (data.chatType.Value)
        {
            case ReactiveChatController.CHAT_TYPE.CT_SHOUT:
                normalList.Add(addData);
                break;
            case ReactiveChatController.CHAT_TYPE.CT_TEAM:
            case ReactiveChatController.CHAT_TYPE.CT_EMOTICON:
            case ReactiveChatController.CHAT_TYPE.CT_COUNTDOWN:
                // Returning here also skips chatDataList, so these types appear in no tab.
                return;
            case ReactiveChatController.CHAT_TYPE.CT_NOTICE:
            case ReactiveChatController.CHAT_TYPE.CT_ADVERTISEMENT:
            default:
                systemList.Add(addData);
                break;
        }

        // Every message not dropped above also goes into the combined tab.
        chatDataList.Add(addData);
    }

    /// <summary>
    /// Each tab button plays the click sound, even when its tab is already shown and the switch is
    /// ignored.
    /// </summary>
    private void OnClickSynthesis()
    {
        SoundManager.Instance.PlaySound("ef_001");
        ChangeChatTypeData(CHATPOPUP_SELECT_TOPBUTTON.SYNTHESIS);
    }

    private void OnClickNormal()
    {
        SoundManager.Instance.PlaySound("ef_001");
        ChangeChatTypeData(CHATPOPUP_SELECT_TOPBUTTON.NORMAL);
    }

    private void OnClickSystem()
    {
        SoundManager.Instance.PlaySound("ef_001");
        ChangeChatTypeData(CHATPOPUP_SELECT_TOPBUTTON.SYSTEM);
    }

    // 선택한 타입에 따른 채팅 데이터 보여주기
    private void ChangeChatTypeData(CHATPOPUP_SELECT_TOPBUTTON _chatType)
    {
        // 같은 버튼을 여러번 누르지 못하게 막는다
        if(chatType == _chatType)
        {
            return;
        }

        // 현재 보여지는 타입 값을 바꾼다.
        chatType = _chatType;

        // 버튼 On Off 보여주기
        gameObject_Synthesis_Able.SetActive(_chatType == CHATPOPUP_SELECT_TOPBUTTON.SYNTHESIS);
        // Each tab has an Active and a Disactive child, and exactly one of each pair is shown.
        gameObject_Synthesis_Disable.SetActive(!(_chatType == CHATPOPUP_SELECT_TOPBUTTON.SYNTHESIS));

        gameObject_Normal_Able.SetActive(_chatType == CHATPOPUP_SELECT_TOPBUTTON.NORMAL);
        gameObject_Normal_Disable.SetActive(!(_chatType == CHATPOPUP_SELECT_TOPBUTTON.NORMAL));

        gameObject_System_Able.SetActive(_chatType == CHATPOPUP_SELECT_TOPBUTTON.SYSTEM);
        gameObject_System_Disable.SetActive(!(_chatType == CHATPOPUP_SELECT_TOPBUTTON.SYSTEM));

        switch (chatType)
        {
            case CHATPOPUP_SELECT_TOPBUTTON.SYNTHESIS:
                // The bottom bar label follows the selected tab.
                text_ChatType.text = I18N.Get("LOBBYCHAT:SYNTHESIS");
                break;
            case CHATPOPUP_SELECT_TOPBUTTON.NORMAL:
                text_ChatType.text = I18N.Get("LOBBYCHAT:NORMAL");
                break;
            case CHATPOPUP_SELECT_TOPBUTTON.SYSTEM:
                text_ChatType.text = I18N.Get("LOBBYCHAT:SYSTEM");
                break;
        }

        // 스크롤뷰에 보여지는 것 모두 지운다.
        m_scroll.Recycle_ItemAll();
        // 스크롤뷰를 갱신한다.
        m_scroll.ReloadData();
        // Recycling every cell before the reload lets the new tab's list be built from scratch; it
        // then jumps to the newest entry.
        m_scroll.SetScrollBottom();
    }

    #region Scrollrect 인터페이스 구현부분
    // 전체 스크롤 갯수
    public int Custom_Scrollrect_GetItemCount(GalvaTor.Custom_Scrollrect scroller)
    {
        // The count comes from the list of the shown tab; INIT gives 0, so nothing is shown before
        // a tab is chosen.
        switch (chatType)
        {
            case CHATPOPUP_SELECT_TOPBUTTON.NORMAL: return normalList.Count;
            case CHATPOPUP_SELECT_TOPBUTTON.SYNTHESIS: return chatDataList.Count;
            case CHATPOPUP_SELECT_TOPBUTTON.SYSTEM: return systemList.Count;
            default:
                return 0;
        }
    }

    // 스크롤 갯수별 사이즈
    public float Custom_Scrollrect_GetItemSize(GalvaTor.Custom_Scrollrect scroller, int dataIndex)
    {
        // dataIndex is read without a bounds check, so it must be below the count reported for the
        // same tab.
        switch (chatType)
        {
            case CHATPOPUP_SELECT_TOPBUTTON.NORMAL:
                return normalList[dataIndex].cellHeight;
            case CHATPOPUP_SELECT_TOPBUTTON.SYNTHESIS:
                return chatDataList[dataIndex].cellHeight;
            case CHATPOPUP_SELECT_TOPBUTTON.SYSTEM:
                return systemList[dataIndex].cellHeight;
            default:
                return 0.0f;
        }
    }

    // 스크롤갯수별 아이템 추가
    public GalvaTor.Custom_Scrollrect_Item GetItem(GalvaTor.Custom_Scrollrect scroller, int dataIndex, int cellIndex)
    {
        // Null before the prefab is loaded or after hide.
        if (scrollItem == null)
        {
            return null;
        }

        ChatMessageItem scrollRectItem = scroller.Add_Item(scrollItem) as ChatMessageItem;
        string viewText = string.Empty;

        switch (chatType)
        {
            case CHATPOPUP_SELECT_TOPBUTTON.NORMAL:
                // An index past the shown tab's list returns no cell.
                if (normalList.Count <= dataIndex)
                {
                    return null;
                }
                LobbyChatData normalData = normalList[dataIndex];
                viewText = normalData.viewText;
                break;
            case CHATPOPUP_SELECT_TOPBUTTON.SYNTHESIS:
                if (chatDataList.Count <= dataIndex)
                {
                    return null;
                }
                LobbyChatData synthesisData = chatDataList[dataIndex];
                viewText = synthesisData.viewText;
                break;
            case CHATPOPUP_SELECT_TOPBUTTON.SYSTEM:
                if (systemList.Count <= dataIndex)
                {
                    return null;
                }

                viewText = systemList[dataIndex].viewText;
                break;
        }

        // With chatType at INIT, no case matches and the cell gets an empty string.
        scrollRectItem.SetChatText(viewText);
        return scrollRectItem;
    }
    #endregion
}
