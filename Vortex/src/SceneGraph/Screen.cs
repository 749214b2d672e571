using Vortex.Drawing;
using Vortex.Input;

namespace Vortex.SceneGraph
{
    /// <summary>
    /// The scene of the game window: its root elements and the input state the dispatcher keeps.
    /// Game.Initialize calls Initialize; before that the screen has no elements and its state is
    /// empty.
    /// </summary>
    public static class Screen
    {
        private static ScreenManager m_Manager;

        public static void Initialize(GameWindow window)
        {
            m_Manager = new ScreenManager(window);
        }

        #region Root elements

        /// <summary>
        /// Puts the element on top of the screen's root elements.
        /// </summary>
        public static void Add(Element element)
        {
            m_Manager.GetRootElementList().Add(element);
        }

        /// <summary>
        /// Takes a root element off the screen and clears any state that pointed into it.
        /// </summary>
        public static bool Remove(Element element)
        {
            if (m_Manager.GetRootElementList().Remove(element))
            {
                NotifyElementIsOutOfGraph(element);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the dispatcher, then each root element.
        /// </summary>
        public static void Update(GameTime time)
        {
            m_Manager.Dispatcher.Update(time);
            foreach (Element element in m_Manager.GetRootElementList().ToArray())
            {
                element.Update(time);
            }
        }

        /// <summary>
        /// Draws the root elements in order, so later ones are on top.
        /// </summary>
        public static void Draw(Canvas2D canvas)
        {
            foreach (Element element in m_Manager.GetRootElementList())
            {
                element.Draw(canvas);
            }
        }

        #endregion

        #region Input state

        public static Element ElementUnderCursor
        {
            get { return m_Manager == null ? null : m_Manager.Dispatcher.ElementUnderCursor; }
        }

        public static Element HoveredElement
        {
            get { return m_Manager == null ? null : m_Manager.Dispatcher.HoveredElement; }
        }

        /// <summary>
        /// The element a mouse button was pressed on and is still held.
        /// </summary>
        public static Element PressedElement
        {
            get { return m_Manager == null ? null : m_Manager.Dispatcher.CapturedElement; }
        }

        public static Element FocusedElement
        {
            get { return m_Manager == null ? null : m_Manager.Dispatcher.FocusedElement; }
        }

        public static MouseButton PressedButton
        {
            get { return m_Manager == null ? MouseButton.None : m_Manager.Dispatcher.CapturedButton; }
        }

        /// <summary>
        /// Elements call this when they leave the graph. It does nothing before Initialize.
        /// </summary>
        public static void NotifyElementIsOutOfGraph(Element element)
        {
            if (m_Manager != null)
            {
                m_Manager.Dispatcher.NotifyElementIsOutOfGraph(element);
            }
        }

        #endregion
    }
}
