using System.Drawing;
using Vortex.Utils.Xml;

namespace Vortex.Drawing.Particles
{
	/// <summary>
	/// Emitter type values.
	/// </summary>
	public enum EmitterRegionType
	{
		/// <summary>
		/// Emitter is pointwise emits particles.
		/// </summary>
		Point, 

		/// <summary>
		/// Emitter generates particles in circle region.
		/// </summary>
		Radial, 

		/// <summary>
		/// Emitter generates particles in rectangular region.
		/// </summary>
		Rectangular
	};

    /// <summary>
    /// Interface to IParticleProvider object. 
	/// IParticleProvider factory objects generate particles for particle emitters.
    /// </summary>
    public interface IParticleProvider
    {
        /// <summary>
        /// Create new particle
        /// </summary>
        /// <returns>Particle instance</returns>
        BaseParticle CreateParticle();
	}
}
