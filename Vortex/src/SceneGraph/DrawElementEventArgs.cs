using Vortex.Drawing;

namespace Vortex.SceneGraph
{
    /// <summary>
    /// Additional draw event data
    /// </summary>
    public class DrawElementEventArgs
    {
        private Canvas2D m_Canvas;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawElementEventArgs"/> class.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        public DrawElementEventArgs(Canvas2D canvas)
        {
            // The canvas is set once here and cannot be replaced afterwards, so handlers all draw
            // onto the same canvas.
            m_Canvas = canvas;
        }

        /// <summary>
        /// Gets the canvas.
        /// </summary>
        /// <value>The canvas.</value>
        public Canvas2D Canvas
        {
            get { return m_Canvas; }
        }

    }
}
