using System;

namespace Vortex.Data
{
    /// <summary>
    /// An object held by a ResourceContext, with its full id and the group (the main content file)
    /// it was loaded with.
    /// </summary>
    internal class ContextObjectInfo : IDisposable
    {
        #region Constructors

        public ContextObjectInfo(string id, object instance, string group)
        {
            m_id = id;
            m_instance = instance;
            m_group = group;
        }

        #endregion

        #region Properties

        public string Id
        {
            get { return m_id; }
        }

        public object Instance
        {
            get { return m_instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Groups compare as exact strings, so Unload needs the file name given to Load.
        /// </summary>
        public bool BelongsToGroup(string fileName)
        {
            return string.Equals(m_group, fileName);
        }

        /// <summary>
        /// Disposes the instance when it is IDisposable.
        /// </summary>
        public void Dispose()
        {
            IDisposable disposable = m_instance as IDisposable;

            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        #endregion

        #region Data

        private string m_id;
        private object m_instance;
        private string m_group;

        #endregion
    }
}
