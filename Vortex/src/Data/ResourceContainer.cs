/*
 * Abstract base that owns a ResourceContext and releases it on Dispose, with empty virtual hooks
 * that subclasses can override around load and unload.
 */
using System;

namespace Vortex.Data
{
    public abstract class ResourceContainer : IDisposable
    {
        protected ResourceContext m_ResourceContext;

        public ResourceContext Context
        {
            get
            {
                return m_ResourceContext;
            }
        }

        protected virtual void AfterLoad()
        {
        }

        protected virtual void BeforeUnload()
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            // BeforeUnload runs while the context is still live; nulling it makes any later
            // Dispose call do nothing.
            if (m_ResourceContext != null)
            {
                BeforeUnload();
                m_ResourceContext.Dispose();
                m_ResourceContext = null;
            }
        }

        #endregion
    }
}
