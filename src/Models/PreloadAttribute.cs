using System;

namespace MTD.Models
{
    /// <summary>
    /// Marks a cached property that UserService.PreloadAsync reads once at start-up, so its rows are
    /// loaded before the first screen.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PreloadAttribute : Attribute
    {
    }
}
