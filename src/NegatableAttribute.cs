using System;

namespace TelmeVia
{
    ///<summary>
    /// Marks a command that can also be typed after "Don't"
    ///</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class NegatableAttribute : Attribute
    {
    }
}
