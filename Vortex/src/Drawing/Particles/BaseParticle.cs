using Vortex.Utils;
using Vortex.Drawing;

namespace Vortex.Drawing.Particles
{
    /// <summary>
    /// Base class for 2D-particle
    /// </summary>
    public abstract class BaseParticle : SpriteObject
    {
        /// <summary>
        /// Amount of the time (in milliseconds) the particle has to live 
        /// </summary>
        private float m_TimeToLive;
        
        /// <summary>
        /// Amount of time (in milliseconds) the particle has already lived 
        /// </summary>
        private float m_LifeTime;
        
        /// <summary>
        /// Contains current particle life progress (from 0 to 1)
        /// </summary>
        private float m_LifeProgress;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseParticle"/> class
        /// </summary>
        /// <param name="timeToLive">The particle lifetime in msc</param>
        public BaseParticle(float timeToLive)
        {
            // Progress starts at zero, so a new particle counts as alive before its first update;
            // the lived time starts at its default of zero.
            m_TimeToLive = timeToLive;
            m_LifeProgress = 0.0f;
        }


        /// <summary>
        /// Gets the value indicating whether this instance is something alive and must be updated.
        /// </summary>
        /// <value><c>true</c> if this instance is alive; otherwise, <c>false</c>.</value>
        public bool IsAlive
        {
            get
            {
                // Progress is never clamped, so after the last update it can be well above 1.
                return m_LifeProgress < 1.0f;
            }
        }

        /// <summary>
        /// Gets the value indicating the current percentage of life consumed by the particle
        /// </summary>
        public float LifeProgress
        {
            get
            {
                return m_LifeProgress;
            }
        }

        /// <summary>
        /// Gets the total amount of time (in milliseconds) the particle has to live.
        /// </summary>
        public float TimeToLive
        {
            get
            {
                return m_TimeToLive;
            }
        }

        /// <summary>
        /// Updates the specified time delta.
        /// </summary>
        /// <param name="timeDelta">The time delta.</param>
        /// <returns>Same as IsAlive</returns>
        public virtual bool Update(float timeDelta)
        {
            // Example: with a time to live of 2000, four updates of 500 give progress 0.25, 0.5,
            // 0.75 and then 1.0, and the fourth update returns false.
            m_LifeTime += timeDelta;
            // A time to live of zero makes progress infinite or NaN, and both count as dead. An
            // override that skips this base call freezes progress, so the particle never expires.
            m_LifeProgress = m_LifeTime / m_TimeToLive;
            return m_LifeProgress < 1.0f;
        }
    }
}
