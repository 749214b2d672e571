using Vortex.Drawing;

namespace Vortex.SceneGraph
{
    /// <summary>
    /// One colour per element state, indexed like <see cref="ElementBackground"/>.
    /// </summary>
    public class ElementPallete
    {
        private const int STATE_NUMBER = 5;

        private ColorU[] m_Colors = new ColorU[STATE_NUMBER];

        /// <summary>
        /// Every state starts with the same colour.
        /// </summary>
        public ElementPallete(ColorU color)
        {
            for (int i = 0; i < STATE_NUMBER; i++)
            {
                m_Colors[i] = color;
            }
        }

        public ColorU this[ElementState state]
        {
            get { return m_Colors[(int)state]; }
            set { m_Colors[(int)state] = value; }
        }
    }
}
