using System.IO;

namespace Vortex.IO
{
    /// <summary>
    /// A content file on disk. Backslashes in the name are read as directory separators, so the
    /// paths the content loader joins with '\' open on every platform.
    /// </summary>
    public class ResourceFile
    {
        #region Constructors

        public ResourceFile(string fileName)
        {
            m_path = fileName.Replace('\\', Path.DirectorySeparatorChar);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The folder of the file, or "" when the name has none.
        /// </summary>
        public string DirectoryPath
        {
            get { return Path.GetDirectoryName(m_path) ?? ""; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens the file for reading; the caller disposes the stream.
        /// </summary>
        public Stream GetStream()
        {
            return new FileStream(m_path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        #endregion

        #region Data

        private string m_path;

        #endregion
    }
}
