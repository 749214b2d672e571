using System.Collections.Generic;

using Vortex.Drawing;

namespace Vortex.Drawing.Particles
{
    /// <summary>
    /// Particle collection
    /// </summary>
    public class ParticleCollection
    {
        /// <summary>
        /// Particles collection
        /// </summary>
        private List<BaseParticle> m_Particles = new List<BaseParticle>();

        /// <summary>
        /// Another particle collection
        /// </summary>
        private List<BaseParticle> m_ShadowParticles = new List<BaseParticle>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ParticleCollection"/> class.
        /// </summary>
        public ParticleCollection()
        {
        }

        /// <summary>
        /// Adds the specified particle.
        /// </summary>
        /// <param name="particle">The particle.</param>
        public void Add(BaseParticle particle)
        {
            // Particles are kept and drawn in the order they were added.
            m_Particles.Add(particle);
        }

        /// <summary>
        /// Gets the number of particles.
        /// </summary>
        public int Count
        {
            get
            {
                return m_Particles.Count;
            }
        }

        /// <summary>
        /// Gets the particle collection.
        /// </summary>
        public IEnumerable<BaseParticle> Particles
        {
            get
            {
                // This returns the live list, which Update swaps out and clears, so a reference
                // kept across an Update ends up empty.
                return m_Particles;
            }
        }

        /// <summary>
        /// Updates particle collection to new timeDelta
        /// </summary>
        /// <param name="timeDelta">Time delta</param>
        public void Update(float timeDelta)
        {
            // Survivors are copied in their original order and dead particles are dropped. Adding
            // to this collection from inside a particle's Update modifies the list being
            // enumerated and throws.
            foreach (BaseParticle particle in m_Particles)
            {
                if (particle.Update(timeDelta))
                    m_ShadowParticles.Add(particle);
            }
            
            //Swaps shadow particles and actual particles
            List<BaseParticle> temp = m_ShadowParticles;
            // Swapping reuses both lists, so no new list is allocated each frame. The old list is
            // cleared and refilled on the next update.
            m_ShadowParticles = m_Particles;
            m_Particles = temp;
            m_ShadowParticles.Clear();
        }

        /// <summary>
        /// Draws particle collection
        /// </summary>
        /// <param name="reverseOrder">If set to <c>true</c>, draw particles in reverse order.</param>
        public void Draw(Canvas2D canvas, bool reverseOrder)
        {
            if (reverseOrder)
            {
                // Reverse order draws the most recently added particle first.
                for (int i = m_Particles.Count - 1; i >= 0; i--)
                {
                    canvas.DrawObject(m_Particles[i]);
                }
                return;
            }

            foreach (BaseParticle particle in m_Particles)
            {
                canvas.DrawObject(particle);
            }
        }

    }
}
