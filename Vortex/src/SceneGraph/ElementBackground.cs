/*
 * Holds one background sprite per element state in a five-slot array, with an optional frame
 * border vector. Each constructor stores the border when one is given and then delegates to the
 * matching Set overload. The shorter Set overloads fill the states they lack by reusing the normal
 * sprite. The indexer reads or replaces the slot of a single state.
 */
using Vortex.Drawing;

namespace Vortex.SceneGraph
{
    /// <summary>
    /// Scene element background sprite management container
    /// </summary>
    public class ElementBackground
    {
        /// <summary>
        /// Slot count; slots 0 to 4 hold the normal, hovered, focused, pressed and disabled
        /// sprites, in the order the Set parameters use.
        /// </summary>
        private const int STATE_NUMBER = 5;
        /// <summary>
        /// Only stored here; constructors without a border argument leave it unset.
        /// </summary>
        public Vector2 FrameBorder { get; set; }

        private Sprite[] m_Sprites = new Sprite[STATE_NUMBER];

        public ElementBackground(Sprite oneSprite)
        {
            Set(oneSprite);
        }

        public ElementBackground(
            Sprite normalSprite, Sprite hoveredSprite, Sprite focusedSprite, Sprite pressedSprite, Sprite disabledSprite)
        {
            Set(normalSprite, hoveredSprite, focusedSprite, pressedSprite, disabledSprite);
        }

        public ElementBackground(
            Sprite normalSprite, Sprite hoveredSprite, Sprite focusedSprite, Sprite pressedSprite)
        {
            Set(normalSprite, hoveredSprite, focusedSprite, pressedSprite);
        }

        public ElementBackground(Sprite normalSprite, Sprite hoveredSprite, Sprite pressedSprite)
        {
            Set(normalSprite, hoveredSprite, pressedSprite);
        }

        public ElementBackground(Vector2 frameBorder, Sprite oneSprite)
        {
            FrameBorder = frameBorder;
            Set(oneSprite);
        }

        public ElementBackground(
            Vector2 frameBorder, Sprite normalSprite, Sprite hoveredSprite, Sprite focusedSprite, Sprite pressedSprite, Sprite disabledSprite)
        {
            FrameBorder = frameBorder;
            Set(normalSprite, hoveredSprite, focusedSprite, pressedSprite, disabledSprite);
        }

        public ElementBackground(
            Vector2 frameBorder, Sprite normalSprite, Sprite hoveredSprite, Sprite focusedSprite, Sprite pressedSprite)
        {
            FrameBorder = frameBorder;
            Set(normalSprite, hoveredSprite, focusedSprite, pressedSprite);
        }

        public ElementBackground(Vector2 frameBorder, Sprite normalSprite, Sprite hoveredSprite, Sprite pressedSprite)
        {
            FrameBorder = frameBorder;
            Set(normalSprite, hoveredSprite, pressedSprite);
        }

        /// <summary>
        /// Puts the same sprite in every slot, so all states look alike.
        /// </summary>
        public void Set(Sprite oneSprite)
        {
            for(int i = 0; i < m_Sprites.Length; i++)
            {
                m_Sprites[i] = oneSprite;
            }
        }

        public void Set(
            Sprite normalSprite, Sprite hoveredSprite, Sprite focusedSprite, Sprite pressedSprite, Sprite disabledSprite)
        {
            m_Sprites[0] = normalSprite;
            m_Sprites[1] = hoveredSprite;
            m_Sprites[2] = focusedSprite;
            m_Sprites[3] = pressedSprite;
            m_Sprites[4] = disabledSprite;
        }

        /// <summary>
        /// Without a disabled sprite, the disabled slot reuses the normal one.
        /// </summary>
        public void Set(
            Sprite normalSprite, Sprite hoveredSprite, Sprite focusedSprite, Sprite pressedSprite)
        {
            m_Sprites[0] = normalSprite;
            m_Sprites[1] = hoveredSprite;
            m_Sprites[2] = focusedSprite;
            m_Sprites[3] = pressedSprite;
            m_Sprites[4] = normalSprite;
        }

        /// <summary>
        /// Without focused or disabled sprites, both of those slots reuse the normal sprite, so
        /// only hover and press change the look.
        /// </summary>
        public void Set(
            Sprite normalSprite, Sprite hoveredSprite, Sprite pressedSprite)
        {
            m_Sprites[0] = normalSprite;
            m_Sprites[1] = hoveredSprite;
            m_Sprites[2] = normalSprite;
            m_Sprites[3] = pressedSprite;
            m_Sprites[4] = normalSprite;
        }

        /// <summary>
        /// The numeric value of the state is used as the array index, so a value outside 0 to 4
        /// throws IndexOutOfRangeException; setting replaces just that one slot.
        /// </summary>
        public Sprite this[ElementState state]
        {
            get { return m_Sprites[(int)state]; }
            set { m_Sprites[(int)state] = value; }
        }
    }
}
