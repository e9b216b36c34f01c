/*
 * Reactive chat entry filled either from an SCChatMessage or from an SCNotice through overloaded
 * Map methods. Each source constructor just calls the matching Map, and Map can be called again on
 * the same instance to refresh it. Besides the exported fields mirroring the message,
 * showChatMessage and chatHeight are extra unexported state that only the chat message Map resets.
 */
using LMessage = global::ixtaro;
using UnityEngine;
using UniRx;

namespace ixtaro {
    public class ReactiveChat : MVP.Model, global::IReactiveMapper, global::IReactiveMapper<SCChatMessage> {
        [Exportable("chat_type")]
        public ReactiveProperty<protocolib.ReactiveChatController.CHAT_TYPE> chatType = new ReactiveProperty<protocolib.ReactiveChatController.CHAT_TYPE>();
        [Exportable("chat_typeSpecified")]
        public ReactiveProperty<bool> chat_typeSpecified = new ReactiveProperty<bool>();
        [Exportable("from")]
        public ReactiveProperty<string> userName = new ReactiveProperty<string>();
        [Exportable("msg")]
        public ReactiveProperty<string> message = new ReactiveProperty<string>();
        [Exportable("duration")]
        public ReactiveProperty<uint> duration = new ReactiveProperty<uint>();

        /// <summary>
        /// These carry no Exportable tag; Map(SCChatMessage) sets them to empty and 0.0, while
        /// Map(SCNotice) leaves them alone.
        /// </summary>
        public ReactiveProperty<string> showChatMessage = new ReactiveProperty<string>();
        public ReactiveProperty<float> chatHeight = new ReactiveProperty<float>();

        public ReactiveChat() {
        }

        public ReactiveChat(SCChatMessage mappable) {
            Map(mappable);
        }

        public ReactiveChat(SCNotice mappable) {
            Map(mappable);
        }

        public void Map(SCChatMessage src) {
            // Only these four types are translated; any other ixtaro.ChatType leaves chatType at
            // its previous value.
            switch (src.chat_type) {
            case ixtaro.ChatType.CT_SHOUT:
                chatType.Value = protocolib.ReactiveChatController.CHAT_TYPE.CT_SHOUT;
                break;
            case ixtaro.ChatType.CT_TEAM:
                chatType.Value = protocolib.ReactiveChatController.CHAT_TYPE.CT_TEAM;
                break;
            case ixtaro.ChatType.CT_EMOTICON:
                chatType.Value = protocolib.ReactiveChatController.CHAT_TYPE.CT_EMOTICON;
                break;
            case ixtaro.ChatType.CT_COUNTDOWN:
                chatType.Value = protocolib.ReactiveChatController.CHAT_TYPE.CT_COUNTDOWN;
                break;
            }
            // duration is not set here, so an instance reused after a notice keeps that notice's
            // duration.
            chat_typeSpecified.Value = src.chat_typeSpecified;
            userName.Value = src.from;
            message.Value = src.msg;
            showChatMessage.Value = string.Empty;
            chatHeight.Value = 0.0f;
        }

        public void Map(SCNotice src) {
            // Notices always set CT_NOTICE and leave userName and chat_typeSpecified as they were.
            chatType.Value = protocolib.ReactiveChatController.CHAT_TYPE.CT_NOTICE;
            message.Value = src.notice;
            duration.Value = src.duration;
        }
    }
}
