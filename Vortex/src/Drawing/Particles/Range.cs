using System.Xml.Serialization;

namespace Vortex.Drawing.Particles
{
    /// <summary>
    /// Value range
    /// </summary>
    public struct Range
    {
        /// <summary>
        /// Start value
        /// </summary>
        [XmlAttribute]
        public float From;

        /// <summary>
        /// End value
        /// </summary>
        [XmlAttribute]
        public float To;

        /// <summary>
        /// Gets the difference (To-From).
        /// </summary>
        public float Difference
        {
            get
            {
                // This is negative when To is below From.
                return To - From;
            }
        }


        /// <summary>
        /// Returns average value of range
        /// </summary>
        public float Average
        {
            get
            {
                // Example: From 2 and To 6 give 4.
                return (From + To)*0.5f;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> structure.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public Range(float from, float to)
        {
            From = from;
            To = to;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> structure that have 'From' equals 'To' property.
        /// </summary>
        /// <param name="fromTo">Range float parameter.</param>
        public Range(float fromTo)
        {
            // This makes a zero-width range, so PickRangeValue returns this value for any ratio.
            From = fromTo;
            To = fromTo;
        }

        /// <summary>
        /// Picks the range value.
        /// </summary>
        /// <param name="ratio">The ratio.</param>
        /// <returns></returns>
        public float PickRangeValue(float ratio)
        {
            // Linear interpolation: ratio 0 gives From and 1 gives To. The ratio is not clamped,
            // so values outside 0..1 go past the ends. Example: 10..20 with ratio 0.25 gives 12.5.
            return From + Difference*ratio;
        }
    }
}
