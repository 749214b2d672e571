namespace Vortex.Drawing.Particles
{
  /// <summary>
  /// Settings of a particle effect kept in a particle effect file.
  /// </summary>
  public class ParticleEffectParameters
  {
  }
}
