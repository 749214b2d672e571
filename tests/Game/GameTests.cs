using System;
using System.Diagnostics;
using System.Windows.Forms;
using Vortex;
using Vortex.Drawing;
using Vortex.Input;
using Xunit;

namespace Vortex.Tests.GameLoop
{
  /// <summary>
  /// Runs a game as its author would, and checks the keyboard rules the loop relies on.
  /// </summary>
  public class GameTests
  {
    private class ProbeGame : Game
    {
      public int Loads, Updates, Renders, Unloads, DrawnLastFrame;
      public float Clock;
      public int FullscreenWidth;
      public GameWindow GameWindow;

      protected override void Load() { Loads++; }

      protected override void Update(GameTime time)
      {
        Updates++;
        GameWindow = Window;
        Clock += time.FrameTime;
        DrawnLastFrame = Canvas.LastFrameDrawCount;
        if (Updates == 2)
        {
          Window.Keyboard.HandleKeyDown((int)Key.LeftAlt);
          Window.Keyboard.HandleKeyDown((int)Key.Enter);
        }
        if (Updates == 5) FullscreenWidth = Window.Fullscreen ? Window.Width : -1;
        // Closing the window ends the loop after this frame.
        if (Updates == 10) ((Form)Control.FromHandle(Window.Handle)).Close();
      }

      protected override void Render(Canvas2D canvas)
      {
        Renders++;
        canvas.DrawRect(new Rect(10, 10, 20, 20), ColorU.White);
      }

      protected override void Unload() { Unloads++; }
    }

    [Fact]
    public void RunsFramesUntilTheWindowClosesAndReleasesEverything()
    {
      ProbeGame game = new ProbeGame();
      try
      {
        game.Run();
        Assert.Equal(1, game.Loads);
        Assert.Equal(10, game.Updates);
        Assert.Equal(10, game.Renders);
        Assert.Equal(1, game.Unloads);
        Assert.True(game.Clock > 0);
        // The rectangle and the FPS line of the frame before.
        Assert.Equal(2, game.DrawnLastFrame);
        // Alt+Enter went fullscreen and the device followed the screen's size.
        Assert.Equal(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, game.FullscreenWidth);
        Assert.True(game.GameWindow.IsClosed);
      }
      finally
      {
        game.Dispose();
      }
      // The singleton slot is free again.
      new ProbeGame().Dispose();
    }

    /// <summary>
    /// Its first frame shows a second form, which takes the focus; half a second later the focus
    /// comes back, and half a second after that the game window is closed.
    /// </summary>
    private class FocusProbeGame : Game
    {
      public int UpdatesAway, UpdatesBack;
      public float Clock;
      public Stopwatch Wall = new Stopwatch();
      private Form m_Other;

      protected override void Update(GameTime time)
      {
        if (m_Other == null)
        {
          Form gameForm = (Form)Control.FromHandle(Window.Handle);
          m_Other = new Form();
          m_Other.Show();
          Timer timer = new Timer { Interval = 500 };
          timer.Tick += (sender, e) =>
          {
            if (m_Other.IsDisposed) { timer.Dispose(); gameForm.Close(); }
            else { m_Other.Close(); gameForm.Focus(); }
          };
          timer.Start();
          Wall.Start();
          return;
        }
        Clock += time.FrameTime;
        if (m_Other.IsDisposed) UpdatesBack++; else UpdatesAway++;
      }
    }

    [Fact]
    public void LosingTheFocusStopsFramesAndTheClock()
    {
      FocusProbeGame game = new FocusProbeGame();
      try
      {
        game.Run();
        game.Wall.Stop();
        // The focus may reach the second form one frame late.
        Assert.True(game.UpdatesAway <= 1);
        Assert.True(game.UpdatesBack > 10);
        // The half second away is in no frame's time.
        Assert.True(game.Wall.Elapsed.TotalSeconds - game.Clock > 0.4);
      }
      finally
      {
        game.Dispose();
      }
    }

    [Fact]
    public void KeyCountsAsPressedOnceAndCombinationsNeedBothKeys()
    {
      GameKeyboardDevice keyboard = new GameKeyboardDevice();
      keyboard.HandleKeyDown((int)Key.F12);
      keyboard.Update();
      Assert.True(keyboard.IsPressed(Key.F12));

      // A held key repeats its key-down but is not pressed again.
      keyboard.HandleKeyDown((int)Key.F12);
      keyboard.Update();
      Assert.True(keyboard.IsDown(Key.F12));
      Assert.False(keyboard.IsPressed(Key.F12));

      keyboard.HandleKeyDown((int)Key.Enter);
      keyboard.Update();
      Assert.False(keyboard.IsPressedCombination(Key.LeftAlt, Key.Enter));

      keyboard.HandleKeyDown(GameKeyboardDevice.ToVirtualKey(Keys.Menu));
      keyboard.Update();
      Assert.True(keyboard.IsPressedCombination(Key.LeftAlt, Key.Enter));
      keyboard.Update();
      Assert.False(keyboard.IsPressedCombination(Key.LeftAlt, Key.Enter));

      keyboard.HandleKeyUp((int)Key.Enter);
      Assert.False(keyboard.IsDown(Key.Enter));
    }
  }
}
