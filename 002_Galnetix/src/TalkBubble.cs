using UnityEngine;

/// <summary>
/// Has no behavior; Start and Update are empty.
/// </summary>
public class TalkBubble : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
