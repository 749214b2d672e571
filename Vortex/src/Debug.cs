using System;

namespace Vortex
{
  /// <summary>
  /// Engine log. Every message goes to the console with its level; the Up methods return a scope
  /// that indents the messages written until it is disposed.
  /// </summary>
  public static class Debug
  {
    #region Logging
    public static void Trace(string format, params object[] args)
    {
      Write("TRACE", format, args);
    }

    public static void Details(string format, params object[] args)
    {
      Write("DETAILS", format, args);
    }

    public static void Important(string format, params object[] args)
    {
      Write("INFO", format, args);
    }

    public static void Warning(string format, params object[] args)
    {
      Write("WARNING", format, args);
    }

    public static void Error(string format, params object[] args)
    {
      Write("ERROR", format, args);
    }

    /// <summary>
    /// Logs a failure with the exception and its stack trace.
    /// </summary>
    public static void Crush(Exception exception, string text)
    {
      Write("FATAL", "{0}: {1}", new object[] { text, exception });
    }
    #endregion

    #region Scopes
    public static IDisposable TraceUp()
    {
      return new LogScope();
    }

    public static IDisposable TraceUp(string format, params object[] args)
    {
      Trace(format, args);
      return new LogScope();
    }

    public static IDisposable ImportantUp(string format)
    {
      Important(format);
      return new LogScope();
    }

    /// <summary>
    /// Indents the log by one step while it lives.
    /// </summary>
    private sealed class LogScope : IDisposable
    {
      public LogScope()
      {
        m_Level++;
      }

      public void Dispose()
      {
        if (!m_Disposed)
        {
          m_Disposed = true;
          m_Level--;
        }
      }

      private bool m_Disposed;
    }
    #endregion

    #region Output
    private static void Write(string level, string format, object[] args)
    {
      string text = args == null || args.Length == 0 ? format : String.Format(format, args);
      Console.WriteLine("{0,-8}{1}{2}", level, new string(' ', 2 * m_Level), text);
    }

    [ThreadStatic]
    private static int m_Level;
    #endregion
  }
}
