using System.Drawing;

namespace SpriteVortex
{
    /// <summary>
    /// One frame of an animation: where it lies on the sprite sheet and how long it shows.
    /// </summary>
    public class Frame
    {
        /// <summary>
        /// Number of the frame within its animation.
        /// </summary>
        public int Num { get; set; }

        /// <summary>
        /// The frame's rectangle on the sprite sheet, in pixels.
        /// </summary>
        public Rectangle Region { get; set; }

        /// <summary>
        /// Shift, in pixels, from the owner's position to the frame's top-left corner.
        /// </summary>
        public int OffSetX { get; set; }

        public int OffSetY { get; set; }

        /// <summary>
        /// How long the frame shows, in seconds.
        /// </summary>
        public float FrameDuration { get; set; }
    }
}
