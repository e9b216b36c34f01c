/*
 * Attribute allowed once per property or field, carrying an optional string ID that stays null
 * when omitted.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class Exportable : Attribute
{
    public Exportable()
    {
        ID = null;
    }

    public Exportable(string id)
    {
        ID = id;
    }

    public string ID { get; private set; }
}
