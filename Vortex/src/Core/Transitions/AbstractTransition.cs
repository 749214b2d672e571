/*
 * Tracks a timed transition toward an integer target state. DoStart resets the clock. Each Update
 * adds elapsed time, recomputes Ratio as elapsed divided by duration, reports it through OnUpdate
 * and finishes once elapsed reaches duration. Completion pins Ratio to 1, stops further updates
 * and fires OnComplete with the target state. Pause freezes the clock without losing progress, and
 * GetValue reshapes the 0..1 value with an easing choice.
 */
using System;

namespace Vortex.Core.Transitions
{
    public abstract class AbstractTransition
    {
        protected int m_targetState;
        protected float m_ellapsed;
        protected float m_duration;
        private float m_ratio;
        private bool m_paused;
        private bool m_completed;

        protected void DoStart(int targetState, float duration)
        {
            m_targetState = targetState;
            m_ellapsed = 0;
            m_duration = duration;
            m_ratio = 0;
            m_paused = false;
            m_completed = false;
        }

        protected void CheckComplete()
        {
            if (m_ellapsed >= m_duration)
                DoComplete();
        }

        protected virtual void DoComplete()
        {
            // Duration is rewritten to the elapsed time so that Ellapsed divided by Duration
            // agrees with a ratio of 1, even after an early Complete call; for example, stopping
            // at 0.4 s of a 1 s transition leaves Duration at 0.4.
            m_duration = m_ellapsed;
            m_ratio = 1;
            m_completed = true;
            m_paused = false;

            if (OnComplete != null)
                OnComplete(TargetState);
        }

        public void Update(float timeDelta)
        {
            if (!m_completed && !m_paused)
            {
                m_ellapsed += timeDelta;
                m_ratio = m_ellapsed / m_duration;

                if (OnUpdate != null)
                    OnUpdate(TargetState, Value);

                // Completion is checked after OnUpdate, so the handler sees the last step before
                // OnComplete fires.
                CheckComplete();
            }
        }

        public void Pause()
        {
            m_paused = true;
        }

        public void Resume()
        {
            m_paused = false;
        }

        public void Complete()
        {
            DoComplete();
        }

        public bool Paused
        {
            get
            {
                return m_paused;
            }
        }

        public float Ellapsed
        {
            get
            {
                return m_ellapsed;
            }
        }

        public float Duration
        {
            get
            {
                return m_duration;
            }
        }

        public float Ratio
        {
            get
            {
                return m_ratio;
            }
        }

        public virtual float Value
        {
            get
            {
                return m_ratio;
            }
        }

        public int TargetState
        {
            get
            {
                return m_targetState;
            }
        }

        public float GetValue(ApproximFunc approximFunc)
        {
            float val = Value;
            switch (approximFunc)
            {
                case ApproximFunc.Linear:
                    return val;
                case ApproximFunc.Square:
                    return (float)Math.Sqrt(val);
                case ApproximFunc.Quadratic:
                    // Quadratic and Cubic slow the start: a value of 0.5 becomes 0.25 and 0.125
                    // respectively.
                    return val*val;
                case ApproximFunc.Cubic:
                    return val * val * val;
                default:
                    return val;
            }
        }

        public TransitionUpdateHandler OnUpdate{get;set;}

        public TransitionCompleteHandler OnComplete{get;set;}
    }
}
