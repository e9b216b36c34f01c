/*
 * Draws an IMGUI text label and a button along the top edge, each one fifth of the screen wide.
 */
using UnityEngine;
using MVP;

public class MGC : MonoBehaviour
{

    GUIStyle style;

    string info = "";

    void Start()
    {
        style = new GUIStyle();
        // A 1080-pixel-tall screen gives a font size of 108.
        style.fontSize = Screen.height / 10;
    }

    void OnGUI()
    {
        GUI.Label(new Rect(Screen.width / 5 * 2, 0, Screen.width / 5, Screen.height / 10), info, style);        
        if (GUI.Button(new Rect(Screen.width / 5 * 4, 0, Screen.width / 5, Screen.height / 10), "가비지콜렉트"))
        {
        }
    }

}
