using System;

namespace Vortex.Data
{
    /// <summary>
    /// This attribute makes the field or property accept expression provided as context reference
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple=false)]
    public class ContextRefAttribute : Attribute
    {
        public string Expression { get; set; }
        public bool Required { get; set; }

        /// <summary>
        /// Only one is allowed per member. This form leaves Expression null and Required false.
        /// </summary>
        public ContextRefAttribute()
        {
        }

        public ContextRefAttribute(string expression)
        {
            Expression = expression;
        }
    }
}
