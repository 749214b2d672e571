using System;

namespace Vortex.Data
{
    /// <summary>
    /// Maps a type to a content tag, so content files can create it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class EntityAttribute : Attribute
    {
        public EntityAttribute(string tagName)
        {
            TagName = tagName;
        }

        public string TagName { get; private set; }
    }

    /// <summary>
    /// Marks a public constructor of an entity that a tag may call. The tag's attribute names,
    /// besides the id, choose among the marked constructors.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false)]
    public class ConstructorAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a public instance method of an entity that is called for each inner tag of the given
    /// name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class HandlerAttribute : Attribute
    {
        public HandlerAttribute(string innerTagName)
        {
            InnerTagName = innerTagName;
        }

        public string InnerTagName { get; private set; }
    }

    /// <summary>
    /// Binds a constructor or handler parameter: Name renames the attribute it reads, Value reads
    /// the tag's inner content instead, and Path resolves the text as a file path relative to the
    /// content file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
    public class ParamAttribute : Attribute
    {
        public ParamAttribute()
        {
        }

        public ParamAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public bool Value { get; set; }

        public bool Path { get; set; }
    }
}
