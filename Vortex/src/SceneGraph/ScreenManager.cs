using System.Collections.Generic;

namespace Vortex.SceneGraph
{
    /// <summary>
    /// Holds the root elements of one window's scene and the dispatcher that routes the window's
    /// input to them.
    /// </summary>
    internal sealed class ScreenManager
    {
        private GameWindow m_Window;
        private List<Element> m_RootElements = new List<Element>();
        private ScreenDispatcher m_Dispatcher;

        public ScreenManager(GameWindow window)
        {
            // The dispatcher reads Window as it subscribes, so the window is set first.
            m_Window = window;
            m_Dispatcher = new ScreenDispatcher(this);
        }

        public GameWindow Window
        {
            get { return m_Window; }
        }

        public ScreenDispatcher Dispatcher
        {
            get { return m_Dispatcher; }
        }

        /// <summary>
        /// The live list, drawn first to last; the last element is on top.
        /// </summary>
        public List<Element> GetRootElementList()
        {
            return m_RootElements;
        }
    }
}
