/*
 * Attribute pairing a selector string with any number of local handle strings; with no extra
 * arguments, LocalHandles is an empty array.
 */
using System;
namespace MVP
{
    public class Populatable : Attribute
    {
        public Populatable(string selector, params string[] localHandles)
        {
            Selector = selector;
            LocalHandles = localHandles;
        }

        public string Selector { get; private set; }
        public string[] LocalHandles { get; private set; }
    }
}
