/*
 * Describes a reflected method's parameters for entity mapping. Each parameter becomes an
 * ArgumentInfo shaped by an optional [Param] attribute, and at most one parameter may be marked as
 * the value. The sorted names of the other parameters form a signature string, which MakeSignature
 * can also build from any list of names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Vortex.Data
{
    /// <summary>
    /// Storing entity method information
    /// </summary>
    internal class EntityMethodInfo
    {
        private MethodBase m_methodBase;
        private ArgumentInfo[] m_arguments;
        private bool m_hasValueArgument;
        protected string m_signature;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityMethodInfo"/> class.
        /// </summary>
        /// <param name="methodBase">The method base.</param>
        public EntityMethodInfo(MethodBase methodBase)
        {
            // m_methodBase must be set before the conversion below, because CreateArgumentInfo
            // uses its name in error messages. m_hasValueArgument also fills in during that
            // conversion, so the duplicate value check spans all parameters.
            m_methodBase = methodBase;
            ParameterInfo[] infos = methodBase.GetParameters();
            m_arguments = Array.ConvertAll(infos, info => CreateArgumentInfo(info));
            // Runs last because it reads the finished m_arguments array.
            m_signature = BuildSignature();
        }

        /// <summary>
        /// Collects the names of non-value arguments and sorts them, so the signature does not
        /// depend on declaration order; e.g. parameters b, a and a value-flagged v give "a, b".
        /// </summary>
        private string BuildSignature()
        {
            List<string> nonValueArguments = new List<string>();
            foreach (ArgumentInfo arg in m_arguments)
            {
                if (!arg.IsValue)
                {
                    nonValueArguments.Add(arg.Name);
                }
            }
            nonValueArguments.Sort();
            return MakeSignature(nonValueArguments);
        }

        private ArgumentInfo CreateArgumentInfo(ParameterInfo info)
        {
            ArgumentInfo result = new ArgumentInfo(info);
            // Only the first [Param] is read, and inherited attributes are not searched; without
            // one, the ArgumentInfo stays as its constructor made it.
            object[] attr = info.GetCustomAttributes(typeof(ParamAttribute), false);
            if (attr.Length > 0)
            {
                ParamAttribute paramAttr = (ParamAttribute)attr[0];
                if (paramAttr.Name != null)
                {
                    // A custom name is used only if SecurityHelper accepts it; otherwise mapping
                    // fails instead of falling back to the parameter's own name.
                    if (SecurityHelper.IsValidArgumentName(paramAttr.Name))
                    {
                        result.Name = paramAttr.Name;
                    }
                    else
                    {
                        throw new EntityMappingException("Invalid param name '{0}'", paramAttr.Name);
                    }
                }
                result.IsValue = paramAttr.Value;
                result.IsFilePath = paramAttr.Path;

                if (result.IsValue)
                {
                    if (m_hasValueArgument)
                    {
                        throw new EntityMappingException("Duplicated value parameter '{0}' for entity handler method '{1}'. Entity handler method can have only one value parameter specified", 
                            info.Name, m_methodBase.Name);
                    }
                    m_hasValueArgument = true;
                }
                if (result.IsFilePath && !info.ParameterType.Equals(typeof(string)))
                {
                    throw new EntityMappingException("[Param] flag 'Path' is specified for parameter '{0}' of method '{1}' with type '{2}'. Path flag is only valid for System.String parameters",
                        info.Name, m_methodBase.Name, info.ParameterType.FullName);
                }
            }

            return result;
        }

        public ArgumentInfo[] Arguments
        {
            get { return m_arguments; }
        }

        public bool HasValueArgument
        {
            get { return m_hasValueArgument; }
        }

        /// <summary>
        /// Gets the signature.
        /// </summary>
        /// <value>The signature.</value>
        public string Signature
        {
            get
            {
                return m_signature;
            }
        }

        /// <summary>
        /// Makes the signature from the specified argument names.
        /// </summary>
        /// <param name="names">The names.</param>
        /// <returns></returns>
        public static string MakeSignature(IEnumerable<string> names)
        {
            // Joins names with ", " and no trailing separator; an empty sequence yields "", and
            // ["a", "b"] yields "a, b".
            bool first = true;
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (string name in names)
            {
                if (!first)
                {
                    builder.Append(", ");
                }
                builder.Append(name);
                first = false;
            }
            return builder.ToString();
        }
    }
}
