/*
 * Ladder game mode illustrations are looked up by name through the inherited holder. The name is
 * appended unchanged, so "Mode1" resolves to Illustration/LadderGameMode/Mode1.
 */
using UnityEngine;
using UniRx;
using MVP;
using protocolib;
using LitJson;
using TMPro;
using Fun;
using Galnetix;
using ixtaro;

public class LadderGameModeResourceHolder : ResourceHolderComponent<Sprite>
{
	public bool TryGet(string sprite_name, out Sprite sprite)
    {
		return TryGetByPath(this._getPath(sprite_name), out sprite);
	}

    public Sprite Get(string sprite_name)
    {
		return GetByPath(this._getPath(sprite_name));
	}

    string _getPath(string sprite_name)
    {
		return $"Illustration/LadderGameMode/{sprite_name}";
	}
}
