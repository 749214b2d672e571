/*
 * Fires a callback once a fixed period of accumulated update time has passed; the subclass also
 * reports every update in between.
 */
using System;

namespace Vortex.Core
{
  /// <summary>
  /// Used to execute code after specified time has passed. Best usage: Timeline object
  /// </summary>
  public class TimeEvent : IUpdatable
  {
    #region Constructors
    public TimeEvent(float timePeriod, TimeEventHandler callback)
    {
      // Rejecting zero or negative periods keeps Progress from dividing by zero.
      if (timePeriod <= 0f)
      {
        throw new ArgumentException("Time period should be greater than zero", "timePeriod");
      }

      m_TimePeriod = timePeriod;
      m_Callback = callback;
    }
    #endregion

    #region Properties

    public float TotalPeriod
    {
      get { return m_TimePeriod; }
    }

    public float TimeEllapsed
    {
      get { return m_TimeEllapsed; }
    }

    public float Progress
    {
      get { return TimeEllapsed / TotalPeriod; }
    }

    public bool IsComplete
    {
      get { return m_IsComplete; }
    }

    #endregion
    #region Methods

    public virtual void Update(float timeDelta)
    {
      m_TimeEllapsed += timeDelta;
      // The flag makes the callback fire only once, and the elapsed time is clamped to the period
      // at that moment so Progress reads exactly 1 inside the callback.
      if (!m_IsComplete && m_TimeEllapsed >= m_TimePeriod)
      {
        m_TimeEllapsed = m_TimePeriod;
        m_IsComplete = true;
        if (m_Callback != null)
        {
          m_Callback(this);
        }
      }
    }

    #endregion
    #region Data members

    protected TimeEventHandler m_Callback;
    protected float m_TimePeriod;
    protected float m_TimeEllapsed;
    protected bool m_IsComplete;
    #endregion
  }

  /// <summary>
  /// Additional progress-time-event
  /// </summary>
  public class ProgressTimeEvent : TimeEvent
  {
    #region Constructors

    public ProgressTimeEvent(float timePeriod, TimeEventHandler callback)
      : base(timePeriod, callback)
    {
    }

    #endregion
    #region Methods
    public override void Update(float timeDelta)
    {
      base.Update(timeDelta);

      // On the completing update the base class has already fired the callback, and this check
      // skips a second call, so the callback runs once per update until completion.
      if (!this.IsComplete)
      {
        if (m_Callback != null)
        {
          m_Callback(this);
        }
      }
    }

    #endregion
  }
}
