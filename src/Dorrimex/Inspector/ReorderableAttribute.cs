using System;

namespace Dorrimex.Inspector
{
    /// <summary>
    /// Marks a list to be drawn as a reorderable list in the editor; it changes nothing at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : Attribute
    {
    }
}
