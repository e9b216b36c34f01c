/*
 * Gives every player the RedDevil, UltraBubble and Glove items, then keeps adding Bubble items
 * until the player's bubble maximum reaches its base maximum, then turns auto mode on.
 */
using PririRix;
using UnityEngine;

public class MCheatKeyManager : MonoBehaviour {

    public void FullSetting()
    {
        foreach (var p in MGameManager.Instance.m_players)
        {
            MPlayer player = p.Value;

            player.OnTakeItem(MItem.Item.RedDevil);
            player.OnTakeItem(MItem.Item.UltraBubble);
            player.OnTakeItem(MItem.Item.Glove);

            while (player.m_maxBubbleCount < player.m_base_bubbleCount_max)
            {
                player.OnTakeItem(MItem.Item.Bubble);
            }
            player.SetAuto(true);
        }
    }
}
