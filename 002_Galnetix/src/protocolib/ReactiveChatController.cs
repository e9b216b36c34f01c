/*
 * Filters the chat history by type and caps how much of it is kept, building each new entry from a
 * chat or notice message.
 */
using ixtaro;
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;
using UniRx;

namespace protocolib
{
	public static class ReactiveChatController
	{
		/// <summary>
		/// Bit values combined into a filter mask; CT_SHOUT is 0 and sets no bit.
		/// </summary>
		public enum CHAT_TYPE
		{
			CT_SHOUT	= 0,
			CT_TEAM		= 1,
			CT_EMOTICON	= 1 << 4,
			CT_COUNTDOWN= 1 << 8,
			CT_NOTICE	= 1 << 12,
			CT_ADVERTISEMENT	= 1 << 16,
		}

		public static ReactiveCollection<ReactiveChat> Get(this ReactiveCollection<ReactiveChat> self, CHAT_TYPE chat_type)
		{
			// Shout chats are always kept. Any other chat is kept when the mask holds its type's
			// bit among team, emoticon, countdown and notice. Example: CT_TEAM|CT_NOTICE keeps
			// shout, team and notice chats. Advertisement chats never match.
			return self.Where(
				chat => ((chat.chatType.Value == CHAT_TYPE.CT_SHOUT) ||
				((chat_type & CHAT_TYPE.CT_NOTICE) == chat.chatType.Value) ||
				((chat_type & CHAT_TYPE.CT_COUNTDOWN) == chat.chatType.Value) ||
				((chat_type & CHAT_TYPE.CT_EMOTICON) == chat.chatType.Value) ||
				((chat_type & CHAT_TYPE.CT_TEAM) == chat.chatType.Value))).ToReactiveCollection();
		}

		public static void AddGruop(this ReactiveCollection<ReactiveChat> self, SCChatMessage sc_chat_massage)
		{
			ReactiveChat reactive_chat = new ReactiveChat(sc_chat_massage);

			var group = self.Get(reactive_chat.chatType.Value);
			// At 100 or more entries in the new chat's group, that group's first entry is removed
			// before adding; a team group also holds shouts, so a shout can be the one removed.
			if (100 <= group.Count)
				self.Remove(group[0]);
			self.Add(reactive_chat);
		}
		public static void AddGruop(this ReactiveCollection<ReactiveChat> self, SCNotice sc_notice_massage)
		{
			ReactiveChat reactive_chat = new ReactiveChat(sc_notice_massage);

			var group = self.Get(reactive_chat.chatType.Value);
			if (100 <= group.Count)
				self.Remove(group[0]);
			self.Add(reactive_chat);
		}
	}
}
