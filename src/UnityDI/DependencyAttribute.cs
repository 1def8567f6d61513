using System;

namespace UnityDI
{
    /// <summary>
    /// Marks a public property that <see cref="Container.BuildUp"/> sets from the container.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DependencyAttribute : Attribute
    {
    }
}
