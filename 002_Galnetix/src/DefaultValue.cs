/// <summary>
/// Attribute storing one object as Value; the parameterless constructor leaves Value null.
/// </summary>
public class DefaultValue : System.Attribute
{
    public DefaultValue() { Value = null; }

    public DefaultValue(object value) { Value = value; }

    public object Value { get; private set; }
}
