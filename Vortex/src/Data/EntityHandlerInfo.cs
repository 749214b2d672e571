using System.Reflection;

namespace Vortex.Data
{
    /// <summary>
    /// A [Handler] method of an entity, called for each inner tag of that name. Its signature
    /// joins the tag name and the argument name signature, as "item(a, b)".
    /// </summary>
    internal class EntityHandlerInfo : EntityMethodInfo
    {
        #region Constructors

        public EntityHandlerInfo(string tagName, MethodInfo methodInfo)
            : base(methodInfo)
        {
            m_methodInfo = methodInfo;
            m_signature = MakeHandlerSignature(tagName, m_signature);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The loader builds the same string from the inner tag and its attribute names to find
        /// the handler.
        /// </summary>
        public static string MakeHandlerSignature(string tagName, string argSignature)
        {
            return tagName + "(" + argSignature + ")";
        }

        /// <summary>
        /// Exceptions thrown by the handler arrive wrapped in TargetInvocationException.
        /// </summary>
        public void Invoke(object obj, object[] args)
        {
            m_methodInfo.Invoke(obj, args);
        }

        #endregion

        #region Data

        private MethodInfo m_methodInfo;

        #endregion
    }
}
