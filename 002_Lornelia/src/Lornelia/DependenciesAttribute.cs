using System;

namespace Lornelia
{
    /// <summary>
    /// Names the game system types that Game initializes before the marked system.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DependenciesAttribute : Attribute
    {
        public Type[] Types { get; }

        public DependenciesAttribute(params Type[] types)
        {
            Types = types;
        }
    }
}
