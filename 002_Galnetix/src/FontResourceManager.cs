using UnityEngine;
using TMPro;
using MVP;

/// <summary>
/// Gives the TextMeshPro texts of prefabs loaded at run time the client's font, the one set on
/// this manager; with none set, the texts keep the font of their prefab.
/// </summary>
public class FontResourceManager : MonoSingleton<FontResourceManager>
{
    public TMP_FontAsset tmproFont;

    public void ReplaceTMProFont(GameObject target)
    {
        if (tmproFont == null)
        {
            return;
        }

        foreach (var text in target.GetComponentsInChildren<TextMeshProUGUI>(true))
        {
            text.font = tmproFont;
        }
    }
}
