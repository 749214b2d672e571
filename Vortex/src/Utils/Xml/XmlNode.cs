using System;
using System.Text;
using System.Xml;
using System.Security;

namespace Vortex.Utils.Xml
{
    /// <summary>
    /// Xml DOM node
    /// </summary>
    public class XmlNode
    {
        private readonly string m_namespace;
        private readonly string m_name;
        private readonly XmlNodeCollection m_children;

        /// <summary>
        /// Name of collection which contains the node.
        /// If null - node is root node
        /// </summary>
        private XmlNodeCollection m_owningCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlNode"/> class.
        /// </summary>
        /// <param name="name">The name of the node.</param>
        public XmlNode(string name) : this("", name) { }

        /// <summary>
        /// Parsed node string
        /// </summary>
        private string m_value = "";

        /// <summary>
        /// Node source file info
        /// </summary>
        private XmlSourceInfo m_sourceInfo = XmlSourceInfo.Unknown;

        /// <summary>
        /// Node attribute list
        /// </summary>
        private XmlAttributeCollection m_attributes = new XmlAttributeCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlNode"/> class.
        /// </summary>
        /// <param name="nameSpace">The name space.</param>
        /// <param name="name">The any.</param>
        public XmlNode(string nameSpace, string name)
        {
            // The name is checked before any field is set, so an invalid name leaves no half-built
            // node. The namespace is not checked.
            if (!SecurityElement.IsValidAttributeName(name))
            {
                throw new XmlException(string.Format("'{0}' is not valid XML Tag name", name));
            }

            m_namespace = nameSpace;
            m_name = name;
            // The children collection gets this node as its owner, and that link is what children
            // report as ParentNode.
            m_children = new XmlNodeCollection(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlNode"/> class.
        /// </summary>
        /// <param name="nameSpace">The name space.</param>
        /// <param name="name">The name.</param>
        /// <param name="sourceInfo">Node source info</param>
        public XmlNode(string nameSpace, string name, XmlSourceInfo sourceInfo) : this(nameSpace, name)
        {
            // The source info is assigned after the chained constructor, so name validation still
            // runs first.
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
        /// Full node name 
        /// </summary>
        public string FullName
        {
            get
            {
                // Example: namespace "ui" and name "Button" give "ui:Button"; a null or empty
                // namespace gives just "Button".
                return (string.IsNullOrEmpty(m_namespace) ? "" : m_namespace + ":") + m_name;
            }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Gets the name space.
        /// </summary>
        /// <value>The name space.</value>
        public string Namespace
        {
            get { return m_namespace; }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        /// <value>The attributes.</value>
        public XmlAttributeCollection Attributes
        {
            get { return m_attributes; }
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <value>The children.</value>
        public XmlNodeCollection Children
        {
            get { return m_children; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is root.
        /// </summary>
        /// <value><c>true</c> if this instance is root; otherwise, <c>false</c>.</value>
        public bool IsRoot
        {
            // A node is root when it belongs to no collection, or when its collection has no
            // owner.
            get { return m_owningCollection == null || null == m_owningCollection.Owner; }
        }

        /// <summary>
        /// Gets the parent node.
        /// </summary>
        /// <value>The parent node.</value>
        public XmlNode ParentNode
        {
            get
            {
                return m_owningCollection != null ? m_owningCollection.Owner : null;
            }
        }

        /// <summary>
        /// Gets the first child.
        /// </summary>
        /// <value>The first child.</value>
        public XmlNode FirstChild
        {
            get
            {
                return m_children.Count > 0 ? m_children[0] : null;
            }
        }

        /// <summary>
        /// Gets or sets the name of the owning collection.
        /// </summary>
        /// <value>The name of the owning collection.</value>
        internal XmlNodeCollection OwningCollection
        {
            get
            {
                return m_owningCollection;
            }
            set
            {
                // Only this assembly can set this, and it drives both ParentNode and IsRoot.
                m_owningCollection = value;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is empty value.
        /// </summary>
        /// <value><c>true</c> if this instance is empty value; otherwise, <c>false</c>.</value>
        public bool IsEmptyValue
        {
            get { return string.IsNullOrEmpty(m_value); }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
        public bool IsEmpty
        {
            // Attributes are ignored here, so a node with attributes but no value or children is
            // still written as self-closing.
            get { return m_children.IsEmpty && IsEmptyValue; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has defined attributes.
        /// </summary>
        /// <value><c>true</c> if this instance has defined attributes; otherwise, <c>false</c>.</value>
        public bool HasAttributes
        {
            get
            {
                return !m_attributes.IsEmpty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has children.
        /// </summary>
        /// <value><c>true</c> if this instance has children; otherwise, <c>false</c>.</value>
        public bool HasChildren
        {
            get
            {
                return !m_children.IsEmpty;
            }
        }

        /// <summary>
        /// Determines whether node name is the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if node has specified name; otherwise, <c>false</c>.
        /// </returns>
        public bool Is(string name)
        {
            // Only the local name is compared, ignoring case and the namespace. A null or empty
            // name never matches.
            return !string.IsNullOrEmpty(name) && name.Equals(m_name,StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets a value indicating whether node has 'id' attribute.
        /// </summary>
        /// <value><c>true</c> if this instance has id; otherwise, <c>false</c>.</value>
        public bool HasId
        {
            get
            {
                // An 'id' attribute whose value is an empty string counts as no id.
                return !string.IsNullOrEmpty(m_attributes["id"]);
            }
        }

        /// <summary>
        /// Gets the 'id' attribute value
        /// </summary>
        /// <value>The id.</value>
        public string Id
        {
            get
            {
                // Returns null when the node has no 'id' attribute.
                return m_attributes["id"];
            }
        }

        /// <summary>
        /// Returns xml representation 
        /// </summary>
        /// <returns>Xml representation</returns>
        public string ToXml()
        {
            return ToXml(0);
        }

        /// <summary>
        /// Gets the XML representation.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <returns>Xml representation</returns>
        public string ToXml(int level)
        {
            // One tab per level, so level 2 puts two tabs before the opening tag and before the
            // closing tag of a node with children.
            string prefix = new string('\t', level);
            StringBuilder builder = new StringBuilder();

            builder.Append(prefix);
            builder.AppendFormat("<{0}{1}",FullName, Attributes.ToXml());
            
            // Example: a node with attributes only prints as <a x="1"/>.
            if (IsEmpty)
                builder.Append("/>");
            else
            {
                builder.Append(">");
                // When children exist, Value is not written at all. Otherwise Value is escaped
                // with SecurityElement.Escape, so reserved characters such as < become entities.
                if (HasChildren)
                    builder.AppendFormat("\n{0}{1}",
                        m_children.ToXml(level + 1),
                        prefix
                );
                else
                    builder.Append(SecurityElement.Escape(Value));
                builder.AppendFormat("</{0}>", FullName);
            }
            return builder.ToString();
        }

        public override string ToString()
        {
            // A short form meant for messages, e.g. "[Node <ui:Button>]".
            return string.Format("[Node <{0}>]", FullName);
        }

    }
}
