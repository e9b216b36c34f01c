using UnityEngine;
using UnityEngine.UI;
using Galnetix;

/// <summary>
/// Sample modal opened by the reactive sample; it holds only bindings.
/// </summary>
public class ExampleReactiveModalPresenter : UIPresenter
{
    [PlayAudioOnClick("ef_002")]
    [TransformPath("Background/CloseButton")]
    public Button closeButton;

    [TransformPath("Background/Message")]
    public Text message;
}
