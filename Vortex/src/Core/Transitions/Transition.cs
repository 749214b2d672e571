/*
 * Provides a transition with no value range of its own: its constructors and Start overloads only
 * pass the target state and duration to DoStart, and the handler overloads then assign OnComplete.
 */
using System;

namespace Vortex.Core.Transitions
{
	public class Transition : AbstractTransition
	{
		public Transition()
		{
		}

		public Transition(Int32 targetState, Single duration)
		{
			Start(targetState, duration);
		}
		
		public Transition(Int32 targetState, Single duration, TransitionCompleteHandler completeHandler) : this(targetState, duration)
		{
			OnComplete = completeHandler;
		}

		public void Start(Int32 targetState, Single duration)
		{
			DoStart(targetState, duration);
		}
		
		public void Start(Int32 targetState, Single duration, TransitionCompleteHandler completeHandler)
		{
			DoStart(targetState, duration);
			
			OnComplete = completeHandler;
		}
	}
}
