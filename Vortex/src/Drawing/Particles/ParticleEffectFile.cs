namespace Vortex.Drawing.Particles
{
  /// <summary>
  /// ParticleEffectFile describes a particle effect file.
  /// </summary>
  public class ParticleEffectFile
  {
    /// <summary>
    /// Gets or sets the ParticleEffectParameters for this file.
    /// </summary>
    public ParticleEffectParameters Effect { get; set; }

    /// <summary>
    /// Gets or sets the EmitterParameters for this file.
    /// </summary>
    public EmitterParameters Emitter { get; set; }

    /// <summary>
    /// Gets or sets the ParticleEditorSettings for this file.
    /// </summary>
    public ParticleEditorSettings EditorSettings { get; set; }
  }
}
