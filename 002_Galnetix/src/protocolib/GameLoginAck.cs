/*
 * Ack payload for login: user status, characters, stages, inventory, chapter rewards, system mail
 * count, a now timestamp and the profile.
 */
using System;
using UnityEngine;
using LitJson;

namespace protocolib
{
		public class GameLoginAck : Ack
		{	
 
		public UserStatusRecord user = new UserStatusRecord();
        public SimpleCharacterStatusRecord[] character;
        public StageRecord[] stage;
        public InventoryRecord[] inven;
		public ChapterRewardRecord[] chapter_rewards;	
		public int system_mail_count;
		public DateTime now;
		public UserProfileRecord user_profile;

        /// <summary>
        /// This is the only auto-property here; every other member is a field.
        /// </summary>
        public string client_download_url { get; set; }


		}
}
