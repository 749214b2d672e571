/*
 * Turns context-file XML elements into info objects and splits dynamic value expressions into
 * parts. The parse methods check an element's attribute set and names, and they throw
 * ResourceContextFileParseException naming the element on a mismatch. Expressions of the form
 * ${...} are recognised and unwrapped, then consumed left to right. The primary object id comes
 * first, then one property or indexer step per call, and each call returns the matched piece plus
 * the remaining text. MakeNameSignature builds a signature from attribute names that does not
 * depend on their order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Vortex.Utils.Xml;

namespace Vortex.Data
{
    /// <summary>
    /// Helper class contains some common methods for parsing context file elements
    /// </summary>
    internal class ParseHelper
    {
        /// <summary>
        /// Matches a whole string wrapped as ${...}; group 1 is everything between, so
        /// "${hero.Name}" gives "hero.Name".
        /// </summary>
        public static string DYNAMIC_EXPRESSION_PATTERN = @"^\${(.*)}$";
        /// <summary>
        /// Matches one or more identifiers joined by colons at the start of the text;
        /// "ui:menu.Items[2]" matches "ui:menu".
        /// </summary>
        public static string PRIMARYOBJECTID_PATTERN = @"^([A-Za-z_][A-Za-z0-9_]*([:][A-Za-z_][A-Za-z0-9_]*)*)";
        /// <summary>
        /// Matches a leading dot and identifier; ".Items[2]" gives "Items".
        /// </summary>
        public static string PROPERTY_PATTERN = @"^\.([A-Za-z_][A-Za-z0-9_]*)";
        /// <summary>
        /// Matches a leading bracketed part lazily up to the first closing bracket; "[2][3]" gives
        /// "2".
        /// </summary>
        public static string INDEXER_PATTERN = @"^\[(.+?)\]";

        /// <summary>
        /// Retrieves either value from inner element text or from attribute `value`
        /// </summary>
        /// <returns></returns>
        public static string GetTagUnifiedValue(XmlNode node, string alternativeAttributeName)
        {
            // Only leaf elements carry a value; any child element throws.
            if (node.Children.IsEmpty)
            {
                if (node.Attributes.Contains(alternativeAttributeName))
                {
                    // With the attribute present, the inner value must be empty, so the value
                    // cannot come from both sources at once.
                    if (node.IsEmptyValue)
                        return node.Attributes[alternativeAttributeName];
                    throw new ResourceContextFileParseException("Ambiguous value source for element <{0}> is specified. Value source could be specified as attribute '{1}' or as inner text", node.FullName, alternativeAttributeName);
                }
                // Without the attribute, the inner text is returned as is, and it may be empty.
                return node.Value;
            }
            throw new ResourceContextFileParseException("Element <{0}> has sub-elements which is disallowed for this element", node.FullName);
        }

        /// <summary>
        /// Parses the element `namespace`.
        /// </summary>
        /// <param name="node">The node.</param>
        public static NamespaceInfo ParseNamespace(XmlNode node)
        {
            // ContainsExactly gates the whole element; failing it throws the error below, which
            // asks for the name attribute alone.
            if (node.Attributes.ContainsExactly(Constants.NAME_ATTRIBUTE))
            {
                string name = node.Attributes[Constants.NAME_ATTRIBUTE];
                if (!SecurityHelper.IsValidNamespaceName(name))
                    throw new ResourceContextFileParseException("Invalid namespace name '{0}' is specified", name);
                return new NamespaceInfo(name);
            }
            throw new ResourceContextFileParseException("Element <{0}> has invalid attribute set. It should have attribute '{1}' specified only", node.FullName, Constants.NAME_ATTRIBUTE);
        }

        /// <summary>
        /// Parses the element `constant`
        /// </summary>
        /// <param name="node">The node.</param>
        public static ConstantInfo ParseConstant(XmlNode node)
        {
            // Unlike the namespace check, this one lets other attributes such as value sit beside
            // name.
            if (node.Attributes.Contains(Constants.NAME_ATTRIBUTE))
            {
                string name = node.Attributes[Constants.NAME_ATTRIBUTE];
                if (!SecurityHelper.IsValidConstantName(name))
                    throw new ResourceContextFileParseException("String '{0}' is not valid constant name", name);
                // The value comes from the value attribute or from the inner text, and supplying
                // both throws.
                string value = GetTagUnifiedValue(node, Constants.VALUE_ATTRIBUTE);

                return new ConstantInfo(name, value);
            }
            throw new ResourceContextFileParseException("Attribute set is wrong. Tag <{0}> should have attribute '{1}' specified", node.FullName, Constants.NAME_ATTRIBUTE);
        }

        /// <summary>
        /// Parses the element `include`.
        /// </summary>
        /// <param name="node">The node.</param>
        public static IncludeInfo ParseInclude(XmlNode node)
        {
            // no additional process only file attribute specified
            SecurityHelper.ValidateSimpleTag(node);
            // The file attribute must be the only attribute, and the check below also rejects it
            // when empty.
            if (node.Attributes.ContainsExactly(Constants.FILE_ATTRIBUTE))
            {
                string file = node.Attributes[Constants.FILE_ATTRIBUTE];
                if (String.IsNullOrEmpty(file))
                    throw new ResourceContextFileParseException("For tag <{0}> attribute 'file' should contain a valid file path neither absolute or relative", node.FullName);
                return new IncludeInfo(file);
            }
            throw new ResourceContextFileParseException("Attribute set is wrong. Tag <{0}> should have only attribute '{1}' specified", node.FullName, Constants.FILE_ATTRIBUTE);
        }

        /// <summary>
        /// Determines whether [is dynamic value] [the specified expression].
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <returns></returns>
        public static bool IsDynamicExpression(string expression)
        {
            // Returns true only when the whole string is ${...}; "a${b}" and "${b}c" fail because
            // the pattern is anchored at both ends.
            return Regex.IsMatch(expression, DYNAMIC_EXPRESSION_PATTERN);
        }

        /// <summary>
        /// Gets the dynamic expression body.
        /// </summary>
        /// <param name="expression">The expression.</param>
        public static string GetDynamicExpressionBody(string expression)
        {
            // Input that is not wrapped is returned unchanged, so callers may pass either form.
            Match m = Regex.Match(expression, DYNAMIC_EXPRESSION_PATTERN);
            if (m.Success)
                return m.Groups[1].Value;
            return expression;
        }

        /// <summary>
        /// Returns either string or empty string if str is null
        /// </summary>
        /// <param name="str">The source string.</param>
        /// <returns></returns>
        public static string NullToEmptyStr(string str)
        {
            if (str == null)
                return "";
            return str;
        }

        /// <summary>
        /// Makes the name signature for entity methods based on attributes passed
        /// </summary>
        /// <param name="attributes">The attributes.</param>
        public static string MakeNameSignature(IEnumerable<XmlAttribute> attributes, string[] serviceSuffixes, params string[] exclusions)
        {
            List<string> nameList = new List<string>();

            foreach (XmlAttribute attribute in attributes)
            {
                // Exclusions are compared case-sensitively with the raw attribute name, before any
                // suffix is stripped.
                if (!Array.Exists(exclusions, s => attribute.Name.Equals(s)))
                    nameList.Add(EscapeServiceSuffixes(attribute.Name, serviceSuffixes));
            }

            // Sorting makes the signature independent of attribute order: attributes y, xRef and
            // id, with exclusion id and suffix Ref, give the list x, y. Names that become equal
            // after stripping both stay in the list.
            nameList.Sort();
            return EntityMethodInfo.MakeSignature(nameList);
        }

        public static string EscapeServiceSuffixes(string name, string[] serviceSuffixes)
        {
            if (serviceSuffixes != null)
            {
                // Suffixes are tried in array order and only the first match is removed, so
                // "speedRef" with "Ref" becomes "speed"; a null array leaves the name unchanged.
                foreach (string suffix in serviceSuffixes)
                {
                    if (name.EndsWith(suffix))
                    {
                        name = name.Substring(0, name.Length - suffix.Length);
                        break;
                    }
                }
            }

            return name;
        }

        public static bool GetPrimaryObjectIdFromExpression(string dynExpressionBody, out string objectLocalId, out string restOfExpression)
        {
            // The pattern is anchored at the start, so the match length is also the index where
            // the rest begins.
            Match m = Regex.Match(dynExpressionBody, PRIMARYOBJECTID_PATTERN);
            if (m.Success)
            {
                objectLocalId = m.Groups[1].Value;
                // The rest is empty when the body is only an id such as "hero"; for "hero.Name" it
                // is ".Name".
                restOfExpression = dynExpressionBody.Substring(m.Length);
                return true;
            }
            // On failure both outputs are null, not empty.
            objectLocalId = null;
            restOfExpression = null;
            return false;
        }

        public static ExpressionPropertyType GetNextChainFromExpression(string expression, out string chainExpression, out string restOfExpression)
        {
            // A property step is tried before an indexer step.
            Match m = Regex.Match(expression, PROPERTY_PATTERN);
            if (m.Success)
            {
                chainExpression = m.Groups[1].Value;
                restOfExpression = expression.Substring(m.Length);
                return ExpressionPropertyType.Property;
            }
            m = Regex.Match(expression, INDEXER_PATTERN);
            if (m.Success)
            {
                // Group 1 is the index text without brackets, so "[key]" gives "key" and an empty
                // rest.
                chainExpression = m.Groups[1].Value;
                restOfExpression = expression.Substring(m.Length);
                return ExpressionPropertyType.Indexer;
            }
            // Text that starts with neither a dot and identifier nor a bracket, including an empty
            // string, yields Unknown with null outputs.
            chainExpression = null;
            restOfExpression = null;
            return ExpressionPropertyType.Unknown;
        }
    }
}
