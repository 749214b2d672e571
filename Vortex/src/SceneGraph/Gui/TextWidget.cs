/*
 * Shows one text string inside a widget, drawn within its local bounds using a font, layout,
 * padding and a color picked by the current visual state. Each assignment to Text raises
 * OnTextChange with the new and old values.
 */
using System;
using Vortex.Drawing;
using System.Runtime.CompilerServices;

namespace Vortex.SceneGraph.Gui
{
	/// <summary>
	/// Conatins text string. Can render itself.
	/// </summary>
	public class TextWidget : Widget
	{
		public static readonly Rect DEFAULT_TEXT_PADDING = new Rect(2.0f, 2.0f, 2.0f, 2.0f);
		public static readonly Vector2 DEFAULT_PRESSED_TEXT_OFFSET = new Vector2(0f, 1f);

		#region Members

		private string m_Text = "";

		#endregion

		#region .ctor
		public TextWidget()
		{
			PressedTextOffset = DEFAULT_PRESSED_TEXT_OFFSET;
			TextPallete = new ElementPallete(ColorU.White);
			TextLayout = TextLayout.Middle | TextLayout.Center;
			TextPadding = DEFAULT_TEXT_PADDING;
		}

		#endregion

		#region Properties

		public string Text
		{
			get { return m_Text; }
			set
			{
				// The event fires on every assignment, even when the new text equals the old.
				string oldValue = m_Text;
				m_Text = value;
				if (OnTextChange != null)
				{
					OnTextChange(this, value, oldValue);
				}
			}
		}

		public SpriteFont Font { get; set; }

		public ElementPallete TextPallete { get; set; }

		public TextLayout TextLayout { get; set; }

		public Rect TextPadding { get; set; }

		public Vector2 PressedTextOffset { get; set; }

		#endregion

		#region Drawing

		protected override void DrawSelf(Canvas2D canvas)
		{
			// Null or empty text draws nothing; this override doesn't call the base, so OnDraw
			// subscribers are not raised for a TextWidget.
			if (String.IsNullOrEmpty(Text)) return;

			ElementState state = VisualState;

			// A null Font falls back to SpriteFont.Console.
			SpriteFont font = Font ?? SpriteFont.Console;
			// Padding shrinks the local bounds, and while pressed the text shifts by
			// PressedTextOffset, one unit along Y by default.
			Rect textBounds = RelativeBounds.Deflate(TextPadding) + (state == ElementState.Pressed ? PressedTextOffset : Vector2.Zero);

			canvas.DrawTextLayout(font, textBounds, Text, TextLayout, TextPallete[state]);
		}

		#endregion

		#region Events

		public event TextChangedHandler OnTextChange;

		#endregion
	}
}
