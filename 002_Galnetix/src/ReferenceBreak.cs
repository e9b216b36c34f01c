/*
 * Attribute naming a component type; MonoPresenter tags its component arrays with it.
 */
using System;

public class ReferenceBreak : Attribute
{
    public ReferenceBreak(Type breakType) { BreakType = breakType; }
    public Type BreakType { get; private set; }
}
