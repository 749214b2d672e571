using System.Xml;

namespace SpriteVortex.Helpers
{
    /// <summary>
    /// Builds an XML document element by element and saves it to one file. Elements open inside
    /// the current element and become current; closing one makes its parent current again.
    /// </summary>
    public class XMLWriter
    {
        private readonly string path;
        private XmlDocument document;
        private XmlElement current;

        public XMLWriter(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Starts a new document: the comment, then the root element, which becomes current.
        /// </summary>
        public void CreateDocWithRoot(string root, string comment)
        {
            this.document = new XmlDocument();
            this.document.AppendChild(this.document.CreateXmlDeclaration("1.0", "utf-8", null));
            this.document.AppendChild(this.document.CreateComment(comment));
            this.current = this.document.CreateElement(root);
            this.document.AppendChild(this.current);
        }

        /// <summary>
        /// Adds an element with one attribute to the current element; the current element stays.
        /// </summary>
        public void AddCompleteElementWithAttribute(string element, string attribute, string value)
        {
            XmlElement child = this.document.CreateElement(element);
            child.SetAttribute(attribute, value);
            this.current.AppendChild(child);
        }

        public void OpenNewElement(string element)
        {
            XmlElement child = this.document.CreateElement(element);
            this.current.AppendChild(child);
            this.current = child;
        }

        public void AddAttribute(string attribute, string value)
        {
            this.current.SetAttribute(attribute, value);
        }

        public void CloseCurrentElement()
        {
            this.current = (XmlElement)this.current.ParentNode;
        }

        /// <summary>
        /// Writes the whole document, whichever element is current.
        /// </summary>
        public void Save()
        {
            this.document.Save(this.path);
        }
    }
}
