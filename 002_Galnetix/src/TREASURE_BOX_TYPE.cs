/// <summary>
/// The treasure box that the treasure popup opens, each with its own opening animation.
/// </summary>
public enum TREASURE_BOX_TYPE
{
    SLIVER_BOX,
    RED_BOX,
}
