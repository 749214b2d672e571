using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Vortex.Data
{
    /// <summary>
    /// Constants of a content load, substituted into text written as $(name).
    /// </summary>
    public class ConstantMap
    {
        #region Methods

        /// <summary>
        /// A constant declared again replaces the earlier value.
        /// </summary>
        public void Add(ConstantInfo constant)
        {
            m_constants[constant.Name] = constant.Value;
        }

        /// <summary>
        /// Replaces every $(name) in the text by the constant's value. The values are not scanned
        /// again, and an undeclared name throws ResourceContextExpressionException.
        /// </summary>
        public string ResolveConstants(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            return Regex.Replace(text, CONSTANT_REFERENCE_PATTERN, match =>
            {
                string value;

                if (!m_constants.TryGetValue(match.Groups[1].Value, out value))
                {
                    throw new ResourceContextExpressionException("Constant '{0}' is not declared", match.Groups[1].Value);
                }

                return value;
            });
        }

        #endregion

        #region Data

        private const string CONSTANT_REFERENCE_PATTERN = @"\$\(([A-Za-z_][A-Za-z0-9_]*)\)";

        private Dictionary<string, string> m_constants = new Dictionary<string, string>();

        #endregion
    }
}
