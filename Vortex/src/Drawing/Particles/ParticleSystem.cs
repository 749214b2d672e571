/*
 * Emits particles from an emitter region into a particle collection, then advances and draws them.
 * Emit places each new particle according to the emitter's region type. When the system is
 * continuous, Update turns elapsed time into whole particles and carries the fraction over before
 * updating the collection.
 */
using System;
using Vortex.Utils;

namespace Vortex.Drawing.Particles
{
	public class ParticleSystem
	{
		public ParticleSystem(IParticleProvider provider)
		{
			m_Provider = provider;
			m_Emitter = new EmitterParameters();
		}
		
		public ParticleSystem(EmitterParameters parameters, IParticleProvider provider)
		{			
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}
			
			m_Provider = provider;
			m_Emitter = parameters;
		}
		
		#region Properties
		
		public ParticleCollection Collection
		{
			get
			{
				return m_Collection;
			}
			set
			{
				if (m_Collection == null)
				{
					throw new ArgumentNullException();
				}
				
				m_Collection = value;
			}
		}
		
		public EmitterParameters Emitter
		{
			get
			{
				return m_Emitter;
			}
		}
		
		public bool Continous
		{
			get
			{
				return m_Continous;
			}
			set
			{
				m_Continous = value;
			}
		}
		
		#endregion
		
		#region Methods
		
		public void Emit(int particleCount)
		{
			for (int i = 0; i < particleCount; i++)
			{
				BaseParticle particle = m_Provider.CreateParticle();
				
				switch (Emitter.RegionType)
				{
				case EmitterRegionType.Radial:
					
					// Radial: a random angle in [0, 2π) and a radius between From and From plus
					// Difference place the particle on a ring around Location.
					float angle = RandomUtils.NextFloat(2 * (float)Math.PI);
					
					float radius = Emitter.DistributionRange.From + (Emitter.DistributionRange.Difference * RandomUtils.NextFloat());
					
					particle.Position = Emitter.Location + new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
					
					break;
			
				case EmitterRegionType.Rectangular:
					
					// Rectangular: From and To act as width and height, and each offset is drawn
					// from [-0.5, 0.5) of it; the box is then rotated by Direction, in radians.
					float x = Emitter.DistributionRange.From * RandomUtils.NextFloat(-0.5f, 0.5f);
					
					float y = Emitter.DistributionRange.To * RandomUtils.NextFloat(-0.5f, 0.5f);
					
					float angleRad = Emitter.Direction;
					
					float cos = (float)Math.Cos(angleRad);
					float sin = (float)Math.Sin(angleRad);
					
					particle.Position = Emitter.Location + new Vector2(cos, sin) * x + new Vector2(sin, -cos) * y;
					
					break;
					
				default:
					
					// Any other region type emits every particle exactly at Location.
					particle.Position = Emitter.Location;
					
					break;
				}
				
				m_Collection.Add(particle);
			}
		}
		
		public void Update(float timeDelta)
		{
			if (Continous)
			{
				m_UnemittedParticles += m_Emitter.Rate * timeDelta;
				
				// Particles are released in whole multiples of the pulse amount, or one at a time
				// when the pulse amount is zero or negative.
				float emitWhenExceed = m_Emitter.PulseAmount > 0 ? m_Emitter.PulseAmount : 1;
				
				if (m_UnemittedParticles > emitWhenExceed)
				{	
					// The remainder is kept for the next frame: rate 10, delta 0.35 and pulse 2
					// give 3.5 pending, so 2 are emitted and 1.5 is carried.
					float floatRest = (m_UnemittedParticles) % emitWhenExceed;
					
					int intParticles = (int)(m_UnemittedParticles - floatRest);
					
					Emit(intParticles);
					
					m_UnemittedParticles = floatRest;
				}
			}
			
			m_Collection.Update(timeDelta);
		}
		
		public void Draw(Canvas2D canvas)
		{
			Draw(canvas, true);
		}
		
		public void Draw(Canvas2D canvas, bool reverseOrder)
		{
			m_Collection.Draw(canvas, reverseOrder);
		}
		
		public void MoveTo(float x, float y)
		{
			Emitter.Location = new Vector2(x, y);
		}
		
		public void MoveTo(Vector2 vector)
		{
			Emitter.Location = vector;
		}
		
		#endregion
		
		#region Data
		
		private IParticleProvider m_Provider;
		
		private ParticleCollection m_Collection = new ParticleCollection();
		
		private EmitterParameters m_Emitter;
		
		private bool m_Continous = true;
		
		private float m_UnemittedParticles;
		
		#endregion
	}
}
