/*
 * Tracks a value of any type along with a timed transition toward a target value. Each constructor
 * calls a Set overload, which resets the clocks and stores the period, the target and an optional
 * completion handler. Update advances the clocks, and when the elapsed time reaches the period,
 * Complete switches the value to the target and calls the handler. Progress and GetRatio turn the
 * elapsed time into curves for interpolation, and equality and hashing look only at the current
 * value.
 */
using System;

namespace Vortex.Core
{
  /// <summary>
  /// Non visual state class. Aggregates state value and state progress time.
  /// </summary>
  public class State<StateType>
  {
    #region Constructors

    public State(StateType state)
    {
      Set(state);
    }

    public State(StateType state, float statePeriod)
    {
      Set(state, statePeriod);
    }

    public State(StateType state, float statePeriod, StateType targetState)
    {
      Set(state, statePeriod, targetState);
    }

    public State(StateType state, float statePeriod, StateType targetState, StateCompleteHandler<StateType> handler)
    {
      Set(state, statePeriod, targetState, handler);
    }

    public State(StateType state, float statePeriod, StateCompleteHandler<StateType> handler)
    {
      Set(state, statePeriod, handler);
    }

    #endregion
    #region Methods

    /// <summary>
    /// StateTime grows on every call, but the elapsed time stops at the period, so Complete fires
    /// once per Set. Example: with period 2, four updates of 0.5 bring elapsed to 2 and complete; a
    /// fifth leaves elapsed at 2 and makes StateTime 2.5. With period 0 the guard is false, so
    /// Complete never runs from here.
    /// </summary>
    public void Update(float timeDelta)
    {
      m_StateTime += timeDelta;

      if (m_StateTimeEllapsed < m_StatePeriod)
      {
        m_StateTimeEllapsed += timeDelta;

        if (m_StateTimeEllapsed >= m_StatePeriod)
        {
          this.Complete();
        }
      }
    }

    /// <summary>
    /// The elapsed time and value are assigned before the handler runs, so the handler sees
    /// Progress 1 and the target value, and a Set call inside it starts the next transition without
    /// being overwritten.
    /// </summary>
    public void Complete()
    {
      m_StateTimeEllapsed = m_StatePeriod;
      m_State = m_TargetState;

      if (m_CompleteHandler != null)
      {
        m_CompleteHandler(this);
      }
    }

    /// <summary>
    /// Period 0 means Update never completes and Progress stays 0; any earlier handler is dropped.
    /// </summary>
    public void Set(StateType state)
    {
      m_State = state;
      m_TargetState = state;
      m_StateTime = m_StatePeriod = m_StateTimeEllapsed = 0;
      m_CompleteHandler = null;
    }

    /// <summary>
    /// The target equals the start value, so completion changes only the elapsed time, and no
    /// handler is kept.
    /// </summary>
    public void Set(StateType state, float statePeriod)
    {
      m_State = state;
      m_StateTime = m_StateTimeEllapsed = 0;
      m_StatePeriod = statePeriod;
      m_TargetState = state;
      m_CompleteHandler = null;
    }

    public void Set(StateType state, float statePeriod, StateType targetState)
    {
      m_State = state;
      m_StateTime = m_StateTimeEllapsed = 0;
      m_StatePeriod = statePeriod;
      m_TargetState = targetState;
      m_CompleteHandler = null;
    }

    public void Set(StateType state, float statePeriod, StateType targetState, StateCompleteHandler<StateType> handler)
    {
      m_State = state;
      m_StateTime = m_StateTimeEllapsed = 0;
      m_StatePeriod = statePeriod;
      m_TargetState = targetState;
      m_CompleteHandler = handler;
    }

    public void Set(StateType state, float statePeriod, StateCompleteHandler<StateType> handler)
    {
      m_State = state;
      m_StateTime = m_StateTimeEllapsed = 0;
      m_StatePeriod = statePeriod;
      m_TargetState = state;
      m_CompleteHandler = handler;
    }

    #endregion
    #region Properties


    /// <summary>
    /// Number of seconds after the last state change
    /// </summary>
    public float StateTime
    {
      get { return m_StateTime; }
    }

    /// <summary>
    /// Time which is necessary to complete the transition
    /// </summary>
    public float StatePeriod { get { return m_StatePeriod; } }

    /// <summary>
    /// Time-based progress [0..1]. 0 = start position, 1 = end position.
    /// </summary>
    public float Progress
    {
      get { return GetProgress(); }
    }

    /// <summary>
    /// State value at the end of last transition
    /// </summary>
    public StateType TargetValue
    {
      get { return m_TargetState; }
    }

    /// <summary>
    /// Current state value
    /// </summary>
    public StateType Value
    {
      get { return m_State; }
    }
    #endregion
    #region Methods

    /// <summary>
    /// Time-based progress [0..1]. 0 = start position, 1 = end position.
    /// </summary>
    public float GetProgress()
    {
      // A zero period reports 0 instead of dividing by zero, which matches Set(state), where no
      // transition runs.
      if (m_StatePeriod == 0)
      {
        return 0f;
      }

      return m_StateTimeEllapsed / m_StatePeriod;
    }
    /// <summary>
    /// Time-based progress {0..1..0}. {0..1} = progress of transition into a target state, {1..0} = regress from moved into regressed state.
    /// </summary>
    public float GetRatio(float upDownTransitionPoint)
    {
      // Rises linearly to 1 at the split point and falls to 0 at the end. With a split of 0.25,
      // progress 0.125 gives 0.5 and progress 0.625 gives 1 - 0.375 / 0.75 = 0.5.
      float progress = GetProgress();
      if (progress < upDownTransitionPoint)
      {
        return progress / upDownTransitionPoint;
      }
      else
      {
        return 1 - (progress - upDownTransitionPoint) / (1 - upDownTransitionPoint);
      }
    }

    /// <summary>
    /// Time-based progress {0..1..1..0}.
    /// </summary>
    public float GetRatio(float upStableTransitionPoint, float stableDownTransitionPoint)
    {
      // Adds a plateau: with points 0.2 and 0.8, progress 0.1 gives 0.5, 0.5 gives 1, and 0.9
      // gives 1 - 0.1 / 0.2 = 0.5.
      float progress = GetProgress();

      if (progress < upStableTransitionPoint)
      {
        return progress / upStableTransitionPoint;
      }
      else if (progress < stableDownTransitionPoint)
      {
        return 1;
      }
      else
      {
        return 1 - (progress - stableDownTransitionPoint) / (1 - stableDownTransitionPoint);
      }
    }

    #endregion
    #region Equality methods

    public override bool Equals(object obj)
    {
      return obj is State<StateType> &&
             Equals(obj as State<StateType>);
    }

    public bool Equals(State<StateType> state)
    {
      // Only the current value counts; the target, the timers and the handler are ignored, which
      // keeps this consistent with GetHashCode.
      return state != null && this.Value.Equals(state.Value);
    }

    public override int GetHashCode()
    {
      return m_State.GetHashCode();
    }

    #endregion

    public override string ToString()
    {
      // Doubled braces are literal, giving text such as {value->target,elapsed/period}.
      return String.Format("{{{0}->{1},{2}/{3}}}", Value, TargetValue, m_StateTimeEllapsed, m_StatePeriod);
    }

    #region Data members
    private StateType m_State;
    private StateType m_TargetState;
    private float m_StateTime;
    /// <summary>
    /// Time counted toward the period, capped at it by Complete.
    /// </summary>
    private float m_StateTimeEllapsed;
    private float m_StatePeriod;
    private StateCompleteHandler<StateType> m_CompleteHandler;
    #endregion
  }
}
