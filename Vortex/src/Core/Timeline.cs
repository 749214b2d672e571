/*
 * Holds time events, updates them on each tick and drops each one once it is complete.
 */
using System.Collections.Generic;

namespace Vortex.Core
{
  public class Timeline : IUpdatable
  {
    public Timeline()
    {
    }

    public void Update(float timeDelta)
    {
      // Iterating a snapshot lets callbacks add or remove events mid-pass; events added this way
      // wait until the next update.
      foreach (TimeEvent te in m_Events.ToArray())
      {
        te.Update(timeDelta);
        if (te.IsComplete)
        {
          RemoveEvent(te);
        }
      }
    }

    public void AddEvent(TimeEvent te)
    {
      m_Events.Add(te);
    }

    public void RemoveEvent(TimeEvent te)
    {
      m_Events.Remove(te);
    }

    public void Clear()
    {
      m_Events.Clear();
    }

    #region Data members

    private List<TimeEvent> m_Events = new List<TimeEvent>();
    #endregion
  }
}
