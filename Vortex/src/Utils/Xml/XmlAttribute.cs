using System.Security;
using System.Xml;

namespace Vortex.Utils.Xml
{
    /// <summary>
    /// The name is validated once and cannot change afterwards. The value may be null and can be
    /// reassigned.
    /// </summary>
    public class XmlAttribute
    {
        private string m_name;
        private string m_value;
        /// <summary>
        /// The source stays Unknown unless the three-argument constructor is used.
        /// </summary>
        private XmlSourceInfo m_sourceInfo = XmlSourceInfo.Unknown;

        public const string ID_ATTRIBUTE = "id";

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlAttribute"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public XmlAttribute(string name)
        {
            // Rejecting invalid names here means no instance ever holds one, so ToXml can write
            // the name unescaped.
            if (!SecurityElement.IsValidAttributeName(name))
                throw new XmlException(string.Format("'{0}' is not valid XML Attribute name", name));

            m_name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlAttribute"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public XmlAttribute(string name, string value)
            : this(name)
        {
            m_value = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlAttribute"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <param name="sourceInfo">The source info.</param>
        public XmlAttribute(string name, string value, XmlSourceInfo sourceInfo)
            : this(name, value)
        {
            m_sourceInfo = sourceInfo;
        }

        /// <summary>
        /// Gets the source info.
        /// </summary>
        /// <value>The source info.</value>
        public XmlSourceInfo SourceInfo
        {
            get { return m_sourceInfo; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Gets or sets the node value.
        /// </summary>
        /// <value>The node value.</value>
        public string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty
        {
            // Both null and "" count as empty.
            get { return string.IsNullOrEmpty(m_value); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a node id.
        /// </summary>
        /// <value><c>true</c> if this instance is an id; otherwise, <c>false</c>.</value>
        public bool IsId
        {
            // string.Equals is ordinal and case-sensitive, so "ID" is not treated as an id.
            get { return ID_ATTRIBUTE.Equals(m_name); }
        }

        #region Public methods

        /// <summary>
        /// Determines whether the specified name is name of this attribute.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if the specified name is name of this attribute; otherwise, <c>false</c>.
        /// </returns>
        public bool Is(string name)
        {
            // A null or empty name never matches; the comparison is ordinal and case-sensitive.
            return !string.IsNullOrEmpty(name) && name.Equals(m_name);
        }

        /// <summary>
        /// Converts to XML.
        /// </summary>
        /// <returns></returns>
        public virtual string ToXml()
        {
            // Only the value needs escaping for XML, since the name was validated. A null value is
            // written as an empty string.
            return string.Format("{0}=\"{1}\"", m_name, SecurityElement.Escape(m_value));
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            // The value is shown unescaped; this is meant for diagnostics, not XML output.
            return string.Format("[Attr {0}='{1}']", m_name, m_value);
        }

        #endregion
    }
}
