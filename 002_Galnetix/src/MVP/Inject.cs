/*
 * Attribute carrying one selector string, stored unchanged as Selector.
 */
namespace MVP
{
    public class Inject : System.Attribute
    {
        public Inject(string selector) { Selector = selector; }
        public string Selector { get; private set; }
    }
}
