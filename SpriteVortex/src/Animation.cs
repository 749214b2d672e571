using System.Collections.Generic;

namespace SpriteVortex
{
    /// <summary>
    /// A named sequence of frames cut from one sprite sheet.
    /// </summary>
    public class Animation
    {
        public string Name { get; set; }

        /// <summary>
        /// Frames per second. Written as a whole number; each frame's own duration is what plays.
        /// </summary>
        public int FrameRate { get; set; }

        /// <summary>
        /// After the last frame the animation starts again; otherwise it stops.
        /// </summary>
        public bool Loop { get; set; }

        /// <summary>
        /// The frames play forward, then back to the first.
        /// </summary>
        public bool PingPong { get; set; }

        public List<Frame> Frames { get; } = new List<Frame>();
    }
}
