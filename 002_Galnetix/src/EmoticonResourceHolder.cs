/*
 * Emoticon sprites are looked up by number through the inherited holder. The index is zero-padded
 * to three digits, so 7 maps to Icon/Emoticon/Emoticon_007.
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

public class EmoticonResourceHolder : ResourceHolderComponent<Sprite>
{
	public bool TryGet(int index, out Sprite sprite)
    {
		return TryGetByPath(this._getPath(index), out sprite);
	}

    public Sprite Get(int index)
    {
		return GetByPath(this._getPath(index));
	}

    string _getPath(int index)
    {
		return $"Icon/Emoticon/Emoticon_{index:D3}";
	}
}
