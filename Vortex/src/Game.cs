using System;
using System.Diagnostics;
using Vortex.Core;
using Vortex.Drawing;
using Vortex.Input;
using Vortex.SceneGraph;
using Vortex.Data;

namespace Vortex
{
  public class Game : IDisposable
  {
    #region Constructors
    /// <summary>
    /// Only one Game may exist, because the static properties read everything through m_Instance.
    /// Dispose clears it so a new instance can be created.
    /// </summary>
    public Game()
    {
      if (m_Instance != null)
      {
        throw new Exception("Attempt to create second instance of game object. Only one is allowed");
      }

      m_Instance = this;

      System.Drawing.Icon icon = null;

      // A failure here is only logged, and the window then gets a zero icon handle.
      try
      {
        icon = System.Drawing.Icon.ExtractAssociatedIcon(Process.GetCurrentProcess().MainModule.FileName);
      }
      catch (Exception)
      {
        Debug.Error("Can't extract executable file icon");
      }

      m_GameWindow = new GameWindow(icon == null ? System.IntPtr.Zero : icon.Handle);
      m_GameTime = new GameTime();
    }

    public void Dispose()
    {
      // Only releases the singleton slot. The window, device and context are released by CleanUp
      // at the end of Run.
      m_Instance = null;
    }
    #endregion

    #region Static
    public static Game Instance { get { return m_Instance; } }
    #endregion

    #region Main loop
    public void Run()
    {
      // Initialize runs outside the try, so exceptions it throws are not handled by Run.
      this.Initialize();
      try
      {
        this.LoadContent();
        this.MainLoop();
        this.UnloadContent();
      }
      catch (Exception e)
      {
        Debug.Crush(e, "Unhandled exception during game run");
      }
      this.CleanUp();   
    }
    #endregion

    #region Initialization
    public void Initialize()
    {
      using (Debug.ImportantUp("Starting engine"))
      {
        m_GameWindow.Update();
        m_GameWindow.LocateAtDesktopCenter();

        m_Context = new ResourceContext();
        // Uses the window size and mode read by the Update call above, so the device matches the
        // window.
        m_DrawingDevice = new SingleContextDevice(m_GameWindow.Handle, m_GameWindow.Width, m_GameWindow.Height, m_GameWindow.Fullscreen, m_GameWindow.VerticalSync);

        // The window is told about the device only after the device exists.
        m_GameWindow.OnDeviceReset();

        Screen.Initialize(m_GameWindow);
      }
    }

    /// <summary>
    /// CleanUp deinitialize engine after main processing loop exists
    /// </summary>
    private void CleanUp()
    {
      using (Debug.ImportantUp("Shut down engine"))
      {
        // Released in reverse order of creation: context, then device, then window.
        m_Context.Dispose();
        m_DrawingDevice.Dispose();
        m_GameWindow.Dispose();
      }
    }

    /// <summary>
    /// Allocate all resources used by game scene
    /// </summary>
    private void LoadContent()
    {
      using (Debug.ImportantUp("Loading content"))
      {
        Load();
      }
    }

    private void UnloadContent()
    {
      using (Debug.ImportantUp("Unloading content"))
      {
        Unload();
      }
    }
    #endregion

    #region Main loop
    private void MainLoop()
    {
      Debug.Important("Starting main execution loop");

      MessageInfo msgInfo;
      using (Debug.TraceUp())
      {
        while (!m_TerminateFlag)
        {
          if (MessageHandler.HandleMessage(out msgInfo))
          {
            if (m_GameWindow.MustReset || m_DrawingDevice.IsLost)
            {
              // Keeps the clock paused during the reset so its duration is not counted as frame
              // time.
              m_GameTime.Pause();

              ResetDrawingDevice();

              m_GameTime.Resume();
            }

            // An unfocused window pauses the clock and blocks in WaitMessage until the next
            // message arrives. In windowed mode, paint messages re-present the last frame.
            if (m_GameWindow.Focused)
            {
              if (m_GameTime.Paused)
              {
                m_GameTime.Resume();
              }

              UpdateFrameYield();
            }
            else
            {
              if (!m_GameTime.Paused)
              {
                m_GameTime.Pause();
              }

              if (msgInfo.IsPaintMessage && !m_GameWindow.Fullscreen)
              {
                m_DrawingDevice.Context.Present();
              }

              MessageHandler.WaitMessage();
            }
          }

          if (msgInfo.IsQuitMessage)
          {
            // Quit message come through while execution loop is inside 
            // an GetMessage method call. TerminateFlag mechanism allows
            // to terminate loop properly.
            Terminate();
          }
        }
      }
    }

    private void ResetDrawingDevice()
    {
      // Reads the current window size and mode before reconfiguring. It is read again after the
      // reset so the window reflects the new device state.
      m_GameWindow.Update();
      m_DrawingDevice.Context.Reconfigure(
        m_GameWindow.Width, m_GameWindow.Height, m_GameWindow.Fullscreen, m_GameWindow.VerticalSync
      );

      m_DrawingDevice.Reset();

      m_GameWindow.Update();
      m_GameWindow.OnDeviceReset();
    }

    private void UpdateFrameYield()
    {
      // Keyboard state is refreshed before the system keys and the game Update see it. The mouse
      // is refreshed after the frame and the clock is advanced last.
      m_GameWindow.Keyboard.Update();

      // Handle System debug events
      CheckSystemInputEvents();

      // If the scene cannot begin, update and render are skipped for this iteration, but input and
      // the clock still advance.
      if (m_DrawingDevice.Context.Canvas.BeginScene())
      {
        Update(Time);

        Render(m_DrawingDevice.Context.Canvas);

        // Update and render other debug scene components
        if (m_DebugInfoEnabled)
        {
          RenderDebugInfo();
        }

        // The cursor is drawn after the scene and debug info so it stays on top.
        if (Mouse.CursorMode == CursorMode.GameControlled && Mouse.InWindow)
        {
          DrawCursor(m_DrawingDevice.Context.Canvas, Mouse.Location, Mouse.CursorType);
        }

        m_DrawingDevice.Context.Canvas.EndScene();
        m_DrawingDevice.Context.Present();
      }

      m_GameWindow.Mouse.Update();

      m_GameTime.UpdateFrame();
    }

    private void RenderDebugInfo()
    {
      float fps = m_GameTime.Fps;

      string fpsFormat;
      // Precision grows as FPS drops. Examples: 143.7 shows "144", 59.94 shows "59.9", 12.345
      // shows "12.35".
      if (fps > 100)
      {
        fpsFormat = "FPS: {0:#}";
      }
      else if (fps > 20)
      {
        fpsFormat = "FPS: {0:0.#}";
      }
      else
      {
        fpsFormat = "FPS: {0:0.##}";
      }

      string fpsString = String.Format(fpsFormat, fps);

      if (m_AdvancedDebugInfo)
      {
        DrawAdvancedFrameStatistics(fpsString);
      }
      else
      {
        m_DrawingDevice.Context.Canvas.DrawString(
          SpriteFont.Console, new Vector2(6, 6), fpsString, ColorU.Default);
      }
    }

    private void DrawAdvancedFrameStatistics(String fpsString)
    {
      Canvas2D canvas = m_DrawingDevice.Context.Canvas;
      m_DrawingDevice.Context.PerfMonitor.DrawDebugInfo(canvas, new Vector2(8, 8), fpsString);
    }

    private void CheckSystemInputEvents()
    {
      if (Window.ToggleFullscreenOnAltEnter)
      {
        // Either Alt key works together with Enter.
        if ((Keyboard.IsPressedCombination(Key.LeftAlt, Key.Enter) ||
             Keyboard.IsPressedCombination(Key.RightAlt, Key.Enter)))
        {
          Window.Fullscreen = !Window.Fullscreen;
        }
      }

      // F12 switches between the plain FPS line and the advanced statistics. Both appear only
      // while DebugInfoEnabled is true.
      if (Keyboard.IsPressed(Key.F12))
      {
        m_AdvancedDebugInfo = !m_AdvancedDebugInfo;
      }
    }

    /// <summary>
    /// Handler called once before the main execution loop starts
    /// </summary>
    protected virtual void Load()
    { }

    /// <summary>
    /// Simulate scene
    /// </summary>
    protected virtual void Update(GameTime time)
    { }

    /// <summary>
    /// Render scene
    /// </summary>
    protected virtual void Render(Canvas2D canvas)
    { }

    /// <summary>
    /// Handler called every time when game is being terminated
    /// </summary>
    protected virtual void Unload()
    { }

    protected virtual void DrawCursor(Canvas2D canvas, Vector2 position, CursorType cursorType)
    {
      // A black square shifted up-left by one under a white square gives the default cursor a dark
      // outline.
      canvas.DrawRect(Rect.FromPoint(position - 1, new Vector2(5, 5)), ColorU.Black);
      canvas.DrawRect(Rect.FromPoint(position, new Vector2(5, 5)), ColorU.White);

    }

    #endregion

    #region Properties

    /// <summary>
    /// Game window instance
    /// </summary>
    public static GameWindow Window
    {
      // Static accessors dereference m_Instance, so they are usable only while a Game instance
      // exists.
      get { return m_Instance.m_GameWindow; }
    }

    /// <summary>
    /// Game rendering device
    /// </summary>
    public static Canvas2D Canvas
    {
      get { return m_Instance.m_DrawingDevice.Context.Canvas; }
    }

    /// <summary>
    /// Game clock
    /// </summary>
    public static GameTime Time
    {
      get { return m_Instance.m_GameTime; }
    }

    public static GameKeyboardDevice Keyboard
    {
      get { return m_Instance.m_GameWindow.Keyboard; }
    }


    public static GameMouseDevice Mouse
    {
      get { return m_Instance.m_GameWindow.Mouse; }
    }

    public static ResourceContext Context
    {
      get { return m_Instance.m_Context; }
    }

    public static bool DebugInfoEnabled
    {
      get { return m_Instance.m_DebugInfoEnabled; }
      set { m_Instance.m_DebugInfoEnabled = value; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Only sets the flag. The loop exits at its next check, after the current iteration finishes.
    /// </summary>
    public static void Terminate()
    {
      m_Instance.m_TerminateFlag = true;
    }
    #endregion

    #region Data members
    /// <summary>
    /// Game static instance
    /// </summary>
    private static Game m_Instance; 
    /// <summary>
    /// Game window
    /// </summary>
    private GameWindow m_GameWindow;
    /// <summary>
    /// Game time
    /// </summary>
    private GameTime m_GameTime;
    /// <summary>
    /// DrawingDevice
    /// </summary>
    private SingleContextDevice m_DrawingDevice;
    /// <summary>
    /// Resource surface
    /// </summary>
    private ResourceContext m_Context;
    /// <summary>
    /// TerminateFlag is set to true when engine exit conditions are met.
    /// However main game loop can't be finished immidiately because application gets blocked within
    /// GetMessage call and can't detect that flag. It is supposed that all modern games have
    /// no blocking events and thus game loop is based on while (!Terminate) statement. It's legacy
    /// from C++ times.
    /// </summary>
    private bool m_TerminateFlag;
    private bool m_DebugInfoEnabled = true;
    private bool m_AdvancedDebugInfo;

    private Vortex.Audio.SoundEngine m_SoundEngine;
    #endregion
  }
}
