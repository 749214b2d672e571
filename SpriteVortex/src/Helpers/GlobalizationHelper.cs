using System.Globalization;

namespace SpriteVortex.Helpers
{
    public static class GlobalizationHelper
    {
        /// <summary>
        /// Writes the number in the invariant culture, so it reads back the same on any machine.
        /// </summary>
        public static string FormatNumber(float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
