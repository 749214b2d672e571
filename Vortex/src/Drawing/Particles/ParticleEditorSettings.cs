/*
 * Holds particle editor choices: sprite index, background color, blending mode.
 */
namespace Vortex.Drawing.Particles
{
    public class ParticleEditorSettings
    {
        public int SpriteIndex;
        public ColorU BackgroundColor = ColorU.Black;
        public int BlendingMode = 1;
    }
}
