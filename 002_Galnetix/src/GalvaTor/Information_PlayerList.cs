/*
 * Builds the in-game player list panel. After placing itself, it creates one list-item prefab for
 * each entry in MGameManager's player dictionary, in the dictionary's enumeration order. Each item
 * gets a vertical offset and a background index, chosen from the match type, the player count and
 * the entry's position in that order. It also gets the dictionary key as its slot. The items are
 * parented to this panel and keep their own state afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using ixtaro;

namespace GalvaTor
{
    public class Information_PlayerList : Base_MonoBehaviour
    {
        /// <summary>
        /// Holds one item per player, filled by Set_Item and indexed by enumeration position, not
        /// by slot.
        /// </summary>
        private Information_PlayerList_Item[] m_Item;

        #region PlayerList_Fun

        public override void Init(Transform parent)
        {
            base.Init(parent);

            Util.m_Instance.Set_RectTransform_Default_Center(m_RectTransform);
            Util.m_Instance.Set_RectTransform_Postion1(m_RectTransform, -534f, 217f);
            Util.m_Instance.Set_RectTransform_Size(m_RectTransform, 201, 271);

            Set_Item();
        }

        public void Set_Item()
        {
            // The array is sized to the player count at the moment of the call.
            m_Item = new Information_PlayerList_Item[MGameManager.Instance.m_players.Count];

            int index = 0;
            foreach (KeyValuePair<int, MPlayer> entry in MGameManager.Instance.m_players)
            {
                // The dictionary key is passed on as the slot, which the item uses to look up both
                // the room slot and the player.
                int slot = entry.Key;

                Vector2 tmpPos = Vector2.zero;

                int tmpBackground = 0;

                MatchType matchType = MGameManager.Instance.m_matchType;

                // In individual matches each index gets its own row, 70 units apart (105, 35, -35,
                // -105), and its own background 0 to 3. In team matches backgrounds pair up by
                // team instead. Any other match type, or a team match with a player count other
                // than 2 or 4, leaves the item at (0, 0) with background 0.
                switch (matchType)
                {
                    case MatchType.MT_INDIVIDUAL_2:
                    case MatchType.MT_INDIVIDUAL_3:
                    case MatchType.MT_INDIVIDUAL_4:
                        {
                            if (index == 0)
                            {
                                tmpPos.Set(0f, 105f);
                                tmpBackground = 0;
                            }

                            if (index == 1)
                            {
                                tmpPos.Set(0f, 35f);
                                tmpBackground = 1;
                            }

                            if (index == 2)
                            {
                                tmpPos.Set(0f, -35f);
                                tmpBackground = 2;
                            }

                            if (index == 3)
                            {
                                tmpPos.Set(0f, -105f);
                                tmpBackground = 3;
                            }
                        }
                        break;
                    case MatchType.MT_TEAM_SOLO:
                    case MatchType.MT_TEAM_PAIR:
                        {
                            // With two players the rows sit at 105 and 30, with backgrounds 0 and
                            // 1.
                            if (MGameManager.Instance.m_players.Count == 2)
                            {
                                if (index == 0)
                                {
                                    tmpPos.Set(0f, 105f);

                                    tmpBackground = 0;
                                }

                                if (index == 1)
                                {
                                    tmpPos.Set(0f, 30f);

                                    tmpBackground = 1;
                                }
                            }
                            else if (MGameManager.Instance.m_players.Count == 4)
                            {
                                // With four players, the first two share background 0 and the last
                                // two share background 1. For example, index 2 goes to y = -40 on
                                // background 1.
                                if (index == 0)
                                {
                                    tmpPos.Set(0f, 105f);
                                    tmpBackground = 0;
                                }

                                if (index == 1)
                                {
                                    tmpPos.Set(0f, 40f);
                                    tmpBackground = 0;
                                }

                                if (index == 2)
                                {
                                    tmpPos.Set(0f, -40f);
                                    tmpBackground = 1;
                                }

                                if (index == 3)
                                {
                                    tmpPos.Set(0f, -105f);
                                    tmpBackground = 1;
                                }
                            }
                        }
                        break;

                }

                // Loads the item prefab by resource path and takes its Information_PlayerList_Item
                // component.
                m_Item[index] = Instantiate(ObjectManager.Instance.GetResource("MPrefab/UI/Infomation/PlayerList_Item")).
                                GetComponent<Information_PlayerList_Item>();

                // Init receives this panel's transform as parent, so every item lays out relative
                // to the panel.
                m_Item[index].Init(m_Transform, tmpPos, slot, tmpBackground);

                index++;
            }
        }
        #endregion
    }
}
