/// <summary>
/// Marker attribute with no data; only its presence on a target can be detected.
/// </summary>
public class ClearOnReset : System.Attribute
{
    public ClearOnReset() { }
}
