namespace Vortex.Data
{
    /// <summary>
    /// Node with include directive
    /// </summary>
    internal class IncludeInfo
    {
        private string m_fileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="IncludeInfo"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public IncludeInfo(string fileName) 
        {
            // The name is stored exactly as given; nothing is resolved or checked here.
            m_fileName = fileName;
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName 
        {
            get { return m_fileName; }
        }
    }
}
