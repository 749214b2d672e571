using System;
using System.Xml;

namespace Vortex.Utils.Xml
{
    /// <summary>
    /// Reads a whole XML document into an XmlNode tree. Element text and CDATA become the node's
    /// Value with surrounding whitespace trimmed; comments, processing instructions and namespace
    /// declarations are dropped. Every node and attribute keeps its line and column.
    /// </summary>
    public class XmlDocument
    {
        #region Constructors

        public XmlDocument(XmlTextReader reader)
        {
            XmlSourceFileInfo fileInfo = String.IsNullOrEmpty(reader.BaseURI) ? null : new XmlSourceFileInfo(reader.BaseURI);

            XmlNode current = null;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        XmlNode node = new XmlNode(reader.Prefix, reader.LocalName, new XmlSourceInfo(fileInfo, reader.LineNumber, reader.LinePosition));
                        bool isEmpty = reader.IsEmptyElement;

                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.NamespaceURI != XMLNS_NAMESPACE)
                            {
                                node.Attributes.Add(new XmlAttribute(reader.Name, reader.Value,
                                    new XmlSourceInfo(fileInfo, reader.LineNumber, reader.LinePosition)));
                            }
                        }

                        (current == null ? m_nodes : current.Children).Add(node);

                        // An empty element has no end tag, so it never becomes the current node.
                        if (!isEmpty)
                        {
                            current = node;
                        }
                        break;

                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                        current.Value += reader.Value;
                        break;

                    case XmlNodeType.EndElement:
                        current.Value = current.Value.Trim();
                        current = current.ParentNode;
                        break;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The root nodes of the document.
        /// </summary>
        public XmlNodeCollection Nodes
        {
            get { return m_nodes; }
        }

        #endregion

        #region Data

        private const string XMLNS_NAMESPACE = "http://www.w3.org/2000/xmlns/";

        private XmlNodeCollection m_nodes = new XmlNodeCollection();

        #endregion
    }
}
