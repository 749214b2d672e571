namespace Vortex.Utils.Xml
{
    /// <summary>
    /// Xml source file info contains source file name.
    /// </summary>
    public class XmlSourceFileInfo
    {
        public XmlSourceFileInfo(string path)
        {
            m_path = path;
        }

        string m_path;
        /// <summary>
        /// Gets the definition source file path.        
        /// </summary>
        public string Path
        {
            get
            {
                return m_path;
            }
        }

        public override string ToString()
        {
            // A null or empty path prints as <?>; otherwise the path is wrapped in double quotes.
            return string.IsNullOrEmpty(Path) ? "<?>" : string.Format("\"{0}\"", Path);
        }
    }
}
