/*
 * Exercises the static Screen's routing of mouse and keyboard input. Each test builds widgets
 * whose handlers append "name:event" strings to a shared log. It then feeds raw moves, button
 * presses, keys and chars into the window's mouse and keyboard devices. Finally it checks the
 * log's order and the Screen's hovered, pressed and focused elements. The constructor binds Screen
 * to a new window and Dispose releases it, so each test starts from its own window.
 */
using System;
using System.Collections.Generic;
using MouseButtons = System.Windows.Forms.MouseButtons;
using Vortex;
using Vortex.Drawing;
using Vortex.Input;
using Vortex.SceneGraph;
using Vortex.SceneGraph.Gui;
using Xunit;

namespace Vortex.Tests.SceneGraph
{
	/// <summary>
	/// Drives the Screen through a real window's mouse and keyboard devices.
	/// </summary>
	public class ScreenTests : IDisposable
	{
		/// <summary>
		/// xUnit constructs this class once per test, so every Fact gets a window of its own.
		/// </summary>
		private GameWindow m_Window = new GameWindow(IntPtr.Zero);
		/// <summary>
		/// Events in the order they fired; assertions compare it entry by entry, so the order of
		/// events matters.
		/// </summary>
		private List<string> m_Log = new List<string>();

		public ScreenTests()
		{
			Screen.Initialize(m_Window);
		}

		public void Dispose()
		{
			m_Window.Dispose();
		}

		/// <summary>
		/// A 100 x 40 widget centred on the location, logging its events by name.
		/// </summary>
		private Widget AddWidget(string name, Element parent, float x, float y)
		{
			Widget widget = new Widget { Name = name, Location = new Vector2(x, y), Size = new Vector2(100, 40) };
			widget.OnMouseOver += (s, e) => m_Log.Add(s.Name + ":over");
			widget.OnMouseOut += (s, e) => m_Log.Add(s.Name + ":out");
			widget.OnMouseDown += (s, e) => m_Log.Add(s.Name + ":down");
			widget.OnMouseUp += (s, e) => m_Log.Add(s.Name + ":up");
			widget.OnClick += (s, e) => m_Log.Add(s.Name + ":click " + e.Button);
			widget.OnKeyDown += (s, e) => m_Log.Add(s.Name + ":key " + e.Key);
			widget.OnChar += (s, e) => m_Log.Add(s.Name + ":char " + e.Char);
			widget.OnFocus += s => m_Log.Add(s.Name + ":focus");
			// Top-level widgets go straight onto the Screen, while children are placed relative to
			// their parent. A child at (50, 0) under a panel at (200, 200) therefore sits at
			// screen (250, 200).
			if (parent == null) Screen.Add(widget); else parent.AddChild(widget);
			return widget;
		}

		/// <summary>
		/// Press at (x, y) and release at (upX, upY); the tests expect a click only when both land
		/// on the same element.
		/// </summary>
		private void Click(MouseButtons button, int x, int y, int upX, int upY)
		{
			m_Window.Mouse.HandleButton(button, true, x, y);
			m_Window.Mouse.HandleButton(button, false, upX, upY);
		}

		[Fact]
		public void HoverClickFocusAndKeysReachTheElements()
		{
			Widget panel = AddWidget("panel", null, 200, 200);
			panel.Size = new Vector2(300, 300);
			panel.Focusable = true;
			Widget button = AddWidget("button", panel, 50, 0);

			// The button spans 200..300 by 180..220 and lies over the panel, so the child wins the
			// hit test.
			m_Window.Mouse.HandleMove(250, 200);
			Assert.Same(button, Screen.HoveredElement);
			// (100, 100) is inside the 300 x 300 panel (50..350) but off the button, so hover
			// passes from the button to the panel.
			m_Window.Mouse.HandleMove(100, 100);
			// The press first moves hover back to the button. The button is not focusable, so
			// focus goes to the focusable panel above it. The release one pixel away still counts
			// as a click.
			Click(MouseButtons.Right, 250, 205, 251, 205);
			// Key and char events go to the focused panel, not to the hovered button.
			m_Window.Keyboard.HandleKeyDown((int)Key.Enter);
			m_Window.Keyboard.HandleChar('x');

			Assert.Equal(new[] { "button:over", "button:out", "panel:over", "panel:out", "button:over",
				"button:down", "panel:focus", "button:up", "button:click Right", "panel:key Enter", "panel:char x" }, m_Log);
			Assert.Same(panel, Screen.FocusedElement);
			Assert.Equal(ElementState.Focused, panel.VisualState);
			Assert.Equal(ElementState.Hovered, button.VisualState);
		}

		[Fact]
		public void ReleasingOffTheElementGivesNoClick()
		{
			Widget button = AddWidget("button", null, 100, 100);
			m_Window.Mouse.HandleButton(MouseButtons.Left, true, 100, 100);
			Assert.Equal(ElementState.Pressed, button.VisualState);
			Assert.Equal(MouseButton.Left, button.PressedWithButton);
			// Releasing at (400, 400) first ends the hover, then sends up to the pressed button,
			// and no click follows.
			m_Window.Mouse.HandleButton(MouseButtons.Left, false, 400, 400);

			Assert.Equal(new[] { "button:over", "button:down", "button:out", "button:up" }, m_Log);
			Assert.Equal(ElementState.Normal, button.VisualState);
		}

		[Fact]
		public void KeysBubbleToParentsOnlyWhenTheTargetAllowsIt()
		{
			Widget panel = AddWidget("panel", null, 200, 200);
			panel.Size = new Vector2(300, 300);
			Widget field = AddWidget("field", panel, 0, 0);
			field.Focusable = true;
			// Clicking at (200, 200) focuses the field at the panel's centre; the log is then
			// cleared so only key routing is checked.
			Click(MouseButtons.Left, 200, 200, 200, 200);
			m_Log.Clear();

			m_Window.Keyboard.HandleChar('a');
			// Only after the target opts in does 'b' also reach the parent panel.
			field.BubbleEvents = true;
			m_Window.Keyboard.HandleChar('b');

			Assert.Equal(new[] { "field:char a", "field:char b", "panel:char b" }, m_Log);
		}

		[Fact]
		public void RemovingAnElementClearsHoverCaptureAndFocus()
		{
			Widget panel = AddWidget("panel", null, 200, 200);
			Widget field = AddWidget("field", panel, 0, 0);
			field.Focusable = true;
			Click(MouseButtons.Left, 200, 200, 200, 200);
			// A second press that is never released leaves the field pressed, hovered and focused
			// at once.
			m_Window.Mouse.HandleButton(MouseButtons.Left, true, 200, 200);
			m_Log.Clear();

			// Removing the ancestor ends the field's hover and press with out and up events,
			// without a click.
			Assert.True(Screen.Remove(panel));

			Assert.Equal(new[] { "field:out", "field:up" }, m_Log);
			Assert.Null(Screen.HoveredElement);
			Assert.Null(Screen.PressedElement);
			Assert.Null(Screen.FocusedElement);
		}
	}
}
