using System;

namespace Vortex.Data
{
    /// <summary>
    /// A content or context operation failed: for example an id that is already taken.
    /// </summary>
    public class ResourceContextException : Exception
    {
        public ResourceContextException(string format, params object[] args)
            : base(String.Format(format, args))
        {
        }
    }

    /// <summary>
    /// An expression or constant could not be resolved.
    /// </summary>
    public class ResourceContextExpressionException : ResourceContextException
    {
        public ResourceContextExpressionException(string format, params object[] args)
            : base(format, args)
        {
        }
    }

    /// <summary>
    /// A content file tag is malformed or does not fit the entity it names.
    /// </summary>
    public class ResourceContextFileParseException : ResourceContextException
    {
        public ResourceContextFileParseException(string format, params object[] args)
            : base(format, args)
        {
        }
    }

    /// <summary>
    /// A [ContextRef] member could not be filled.
    /// </summary>
    public class ResourceContextReflectionException : ResourceContextException
    {
        public ResourceContextReflectionException(string format, params object[] args)
            : base(format, args)
        {
        }
    }

    /// <summary>
    /// A type's [Entity], [Constructor], [Handler] or [Param] marks are invalid.
    /// </summary>
    public class EntityMappingException : Exception
    {
        public EntityMappingException(string format, params object[] args)
            : base(String.Format(format, args))
        {
        }
    }

    /// <summary>
    /// Loading a content file failed. The loader's message names the tag and its position.
    /// </summary>
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string format, params object[] args)
            : base(String.Format(format, args))
        {
        }

        public ContentLoadException(Exception inner, string message)
            : base(message, inner)
        {
        }
    }
}
