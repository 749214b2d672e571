/*
 * Extends the base transition with a numeric range: Start records both endpoints and their
 * difference, then passes the target state and duration to DoStart, and Value maps the inherited
 * Ratio onto that range.
 */
using System;

namespace Vortex.Core.Transitions
{
	public class RangeTransition : AbstractTransition
	{
		public RangeTransition()
		{
		}

		public RangeTransition(Single from, Single to, Int32 targetState, Single duration)
		{
			Start(from, to, targetState, duration);
		}
		
		public RangeTransition(Single from, Single to, Int32 targetState, Single duration, TransitionCompleteHandler handler)
		{
			Start(from, to, targetState, duration, handler);
		}
		
		public void Start(Single from, Single to, Int32 targetState, Single duration)
		{
			m_from = from;
			m_to = to;
			m_delta = to - from;
			
			DoStart(targetState, duration);
		}

		public void Start(Single from, Single to, Int32 targetState, Single duration, TransitionCompleteHandler handler)
		{
			Start(from, to, targetState, duration);
			
			OnComplete = handler;
		}
		
		public override float Value
		{
			get
			{
				// Linear interpolation over the stored delta; for example, from 10 to 30 with
				// Ratio 0.25 gives 10 + 20 * 0.25 = 15.
				return m_from + m_delta * Ratio;
			}
		}
		
		public Single RangeFrom
		{
			get
			{
				return m_from;
			}
		}
		
		public Single RangeTo
		{
			get
			{
				return m_to;
			}
		}
		
		public Single RangeDelta
		{
			get
			{
				return m_delta;
			}
		}
		
		private Single m_from;
		
		private Single m_to;
		
		private Single m_delta;
	}
}
