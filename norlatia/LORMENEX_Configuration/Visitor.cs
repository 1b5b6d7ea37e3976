namespace norlatia.LORMENEX_Configuration
{
    /// <summary>
    /// Visitor side of the Acceptor pattern: the module types (LORMENEXType) derive from it.
    /// </summary>
    internal abstract class Visitor
    {
    }
}
