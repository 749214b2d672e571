/*
 * Routes window mouse and keyboard input to scene elements, subscribing to the device events in
 * the constructor. Each mouse event, and each Update, first hit-tests the root elements from
 * topmost down to find the element under the cursor, then refreshes hover with MouseOut and
 * MouseOver. A button press captures the hovered element and moves focus to its nearest focusable
 * ancestor. The matching release sends MouseUp, plus Click if the cursor is still over that
 * element, and while captured, moves go to that element. Keyboard events go to the focused element
 * and bubble to its parents, and NotifyElementIsOutOfGraph clears state for removed subtrees.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Vortex.Drawing;
using Vortex.Input;

namespace Vortex.SceneGraph
{
    internal sealed class ScreenDispatcher
    {
        private ScreenManager m_ScreenManager;
        /// <summary>
        /// Holds the topmost element hit by the last pointer update, whatever the capture state.
        /// </summary>
        private Element m_ElementUnderCursor;
        /// <summary>
        /// While something is captured, this is either the captured element or null.
        /// </summary>
        private Element m_HoveredElement;
        /// <summary>
        /// Set together with m_CaptureButton in CaptureNode and cleared with it in ReleaseCapture;
        /// the mouse-up handlers compare against that button.
        /// </summary>
        private Element m_CapturedElement;
        private Element m_FocusedElement;
        private MouseButton m_CaptureButton;
        private Point m_CapturePoint;
        private Point m_MouseLocation;

        public ScreenDispatcher(ScreenManager screenManager)
        {
            m_ScreenManager = screenManager;
            // The Mouse and Keyboard properties read the screen manager's window, so it must exist
            // before the dispatcher is built.
            CreateEvents();
        }

        private void CreateEvents()
        {
            Mouse.OnMove += OnMouseMove;
            Mouse.OnLeftButtonDown += OnLeftMouseDown;
            Mouse.OnLeftButtonUp += OnLeftMouseUp;
            Mouse.OnRightButtonDown += OnRightMouseDown;
            Mouse.OnRightButtonUp += OnRightMouseUp;
            Keyboard.OnKeyDown += OnKeyDown;
            Keyboard.OnKeyUp += OnKeyUp;
            Keyboard.OnChar += OnChar;
        }

        private GameMouseDevice Mouse
        {
            get
            {
                return m_ScreenManager.Window.Mouse;
            }
        }

        private GameKeyboardDevice Keyboard
        {
            get
            {
                return m_ScreenManager.Window.Keyboard;
            }
        }

        #region Public properties

        public Point MouseLocation
        {
            get
            {
                return m_MouseLocation;
            }
        }

        public Element ElementUnderCursor
        {
            get
            {
                return m_ElementUnderCursor;
            }
        }

        public Element HoveredElement
        {
            get
            {
                return m_HoveredElement;
            }
        }

        public Element FocusedElement
        {
            get
            {
                return m_FocusedElement;
            }
        }

        public Element CapturedElement
        {
            get
            {
                return m_CapturedElement;
            }
        }

        public MouseButton CapturedButton
        {
            get
            {
                return m_CaptureButton;
            }
        }

        #endregion

        #region Public  methods

        public void Update(GameTime time)
        {
            // Re-hit-testing each frame lets hover follow elements that move under a cursor that
            // stays still.
            UpdateMousePointer(Mouse.X,Mouse.Y);
        }

        #endregion

        #region Private methods

        private void UpdateMousePointer(int x, int y)
        {
            List<Element> rootElements = m_ScreenManager.GetRootElementList();
            m_MouseLocation = new Point(x, y);
            Vector2 point = new Vector2(x,y);
            Element targetElement = null;

            // Root elements are walked from the end, treating later ones as on top, and the first
            // hit wins; with roots [background, dialog], a point inside both resolves within
            // dialog.
            for (int zIndex = rootElements.Count - 1; zIndex >= 0; zIndex--)
            {
                targetElement = rootElements[zIndex].FindElementAtPoint(point);
                if (targetElement != null)
                    break;
            }

            m_ElementUnderCursor = targetElement;
            UpdateHoveredElement(targetElement);
        }

        private void UpdateHoveredElement(Element hoveredElement)
        {
            // During capture only the captured element may be hovered, so dragging off it sends
            // MouseOut and dragging back sends MouseOver.
            if ((m_CapturedElement != null) && (hoveredElement != m_CapturedElement))
                hoveredElement = null;

            bool hasChanged = (m_HoveredElement != hoveredElement);

            // MouseOut goes to the old element before the field changes, then MouseOver goes to
            // the new one; neither bubbles.
            if (hasChanged && (m_HoveredElement != null))
                RaiseMouseEvent(m_HoveredElement, MouseEventType.MouseOut, m_CaptureButton, false); // mouse event lose current element - send message

            m_HoveredElement = hoveredElement;

            if (hasChanged && (m_HoveredElement != null))
                RaiseMouseEvent(m_HoveredElement, MouseEventType.MouseOver, m_CaptureButton, false);// mouse event is on new element send message
        }

        private void CaptureNode(Element capturedElement, MouseButton captureButton)
        {
            // A press over empty space captures nothing, but the focus step below still runs and
            // clears focus.
            if (capturedElement != null)
            {
                m_CapturedElement = capturedElement;
                m_CaptureButton = captureButton;
                m_CapturePoint = MouseLocation;

                RaiseMouseEvent(capturedElement, MouseEventType.MouseDown, captureButton, true);
            }

            // Focus moves to the pressed element or its nearest focusable ancestor, and only after
            // MouseDown has been dispatched.
            Element newFocus = (capturedElement!=null) ? FindFirstFocusableElement(capturedElement) : null;
            if (FocusedElement != newFocus)
            {
                // The old element gets its lost-focus event before the new one gains focus.
                ReleaseFocus();
                SetFocus(newFocus);
            }
        }

        private void SetFocus(Element elementToFocus)
        {
            m_FocusedElement = elementToFocus;

            if (m_FocusedElement != null)
                m_FocusedElement.DispatchFocusEvent(true);
        }

        private void ReleaseFocus()
        {
            if (m_FocusedElement != null)
                m_FocusedElement.DispatchFocusEvent(false);

            m_FocusedElement = null;
        }

        private Element FindFirstFocusableElement(Element element)
        {
            if (element != null)
            {
                if (element.Focusable)
                    return element;
                return FindFirstFocusableElement(element.Parent);
            }
            return null;
        }

        private void ReleaseCapture(bool suppressClickEvent)
        {
            RaiseMouseEvent(m_CapturedElement, MouseEventType.MouseUp, m_CaptureButton, true);

            // Click needs the release to land on the captured element, which the pointer update
            // before this call decides. Callers pass true when the element leaves the graph.
            if ((!suppressClickEvent) && (m_CapturedElement == m_ElementUnderCursor))
                RaiseMouseEvent(m_CapturedElement, MouseEventType.Click, m_CaptureButton, true);

            m_CapturedElement = null;
            // Resetting to None keeps later button-up events from matching Left or Right.
            m_CaptureButton = MouseButton.None;
        }

        private void RaiseKeyboardEvent(Element originalTarget, KeyboardEventType eventType, VirtualKey key, char charCode, bool bubbleEvents)
        {
            ModificationKeys modKeys = GetCurrentModKeys();

            // A target with BubbleEvents off keeps the event to itself even when the caller asked
            // for bubbling.
            bubbleEvents = bubbleEvents && originalTarget.BubbleEvents;

            KeyboardEventArgs args = new KeyboardEventArgs(originalTarget, eventType, key,charCode, modKeys);
            // Canceling before dispatch makes the loop below stop after the original target.
            if (!bubbleEvents || !originalTarget.BubbleEvents)
                args.Cancel();

            // All handlers share one args object, so a handler canceling it stops the walk before
            // the next parent.
            for (Element target = originalTarget; target != null; target = (args.IsCanceled) ? null : target.Parent)
                target.DispatchKeyboardEvent(args);
        }

        private void RaiseMouseEvent(Element originalTarget, MouseEventType eventType, MouseButton button, bool bubbleEvents)
        {
            ModificationKeys modKeys = GetCurrentModKeys();

            bubbleEvents = bubbleEvents && originalTarget.BubbleEvents;

            Element target = originalTarget;
            while (target != null)
            {
                // Args are rebuilt for each target because the cursor position is given in that
                // target's local coordinates.
                Vector2 localPos = TransformScreenToLocalPoint(new Vector2(MouseLocation), target);
                MouseEventArgs args = new MouseEventArgs(originalTarget, eventType, localPos, button, modKeys);
                target.DispatchMouseEvent(args);
                target = (bubbleEvents && !args.IsCanceled) ? target.Parent : null;
            }
        }


        private Vector2 TransformScreenToLocalPoint(Vector2 point, Element target)
        {
            Matrix2D transform = target.Transformation;

            // Starts from the target's own transform and multiplies in each ancestor's up to the
            // root; reversing that composite maps the screen point into the target's space.
            for (Element p = target.Parent; p != null; p = p.Parent)
                transform = transform * p.Transformation;

            return transform.ReverseTransform(point);
        }


        private ModificationKeys GetCurrentModKeys()
        {
            // Either the left or the right variant of Ctrl, Shift or Alt sets the single flag.
            return ((Mouse.LeftDown ? ModificationKeys.LeftMouseButton : 0) |
                (Mouse.RightDown ? ModificationKeys.RightMouseButton : 0) |
                (Mouse.MiddleDown ? ModificationKeys.MiddleMouseButton : 0) |
                ((Keyboard.IsDown(Key.LeftControl) || Keyboard.IsDown(Key.RightControl)) ? ModificationKeys.CtrlButton : 0) |
                ((Keyboard.IsDown(Key.LeftShift) || Keyboard.IsDown(Key.RightShift)) ? ModificationKeys.ShiftButton : 0) |
                ((Keyboard.IsDown(Key.LeftAlt) || Keyboard.IsDown(Key.RightAlt)) ? ModificationKeys.AltButton : 0));
        }

        #endregion

        #region Private events

        private void OnMouseMove(MouseMoveEventInfo info)
        {
            UpdateMousePointer(info.X, info.Y);

            // While a button is held on a captured element, MouseMove goes to it even when the
            // cursor is elsewhere.
            Element elementToMsg = (m_CapturedElement != null) ? m_CapturedElement : m_ElementUnderCursor;
            if (elementToMsg != null)
                RaiseMouseEvent((elementToMsg!=null)?elementToMsg:m_ElementUnderCursor, MouseEventType.MouseMove, m_CaptureButton, true);

            // The cursor shape follows the hovered element, so during capture it reverts to
            // Default once the cursor leaves the captured element.
            if (m_HoveredElement != null)
                Mouse.CursorType = m_HoveredElement.CursorType;
            else
                Mouse.CursorType = CursorType.Default;
        }

        private void OnLeftMouseDown(MouseEventInfo info)
        {
            UpdateMousePointer(info.X, info.Y);

            // A second button pressed while one is held is ignored, so the first button keeps the
            // capture.
            if (m_CapturedElement == null)
                CaptureNode(m_HoveredElement, MouseButton.Left);
        }

        private void OnLeftMouseUp(MouseEventInfo info)
        {
            UpdateMousePointer(info.X, info.Y);

            // Only the button that started the capture releases it; a left release during a
            // right-button capture only updates the pointer.
            if (m_CaptureButton == MouseButton.Left)
                ReleaseCapture(false);
        }

        private void OnRightMouseDown(MouseEventInfo info)
        {
            UpdateMousePointer(info.X, info.Y);

            if (m_CapturedElement == null)
                CaptureNode(m_HoveredElement, MouseButton.Right);
        }

        private void OnRightMouseUp(MouseEventInfo info)
        {
            UpdateMousePointer(info.X, info.Y);

            if (m_CaptureButton == MouseButton.Right)
                ReleaseCapture(false);
        }

        private void OnKeyDown(VirtualKey key)
        {
            if (FocusedElement != null)
                RaiseKeyboardEvent(FocusedElement, KeyboardEventType.KeyDown, key, '\0', true);
        }

        private void OnKeyUp(VirtualKey key)
        {
            if (FocusedElement != null)
                RaiseKeyboardEvent(FocusedElement, KeyboardEventType.KeyUp, key, '\0', true);
        }

        private void OnChar(char charCode)
        {
            if (FocusedElement != null)
                RaiseKeyboardEvent(FocusedElement, KeyboardEventType.Char, (VirtualKey)0, charCode, true);
        }
        #endregion

        #region Cleanup methods

        /// <summary>
        /// Clears each reference to the removed element: hover sends MouseOut, capture is released
        /// with MouseUp but no Click, and focus is dropped with a lost-focus event.
        /// </summary>
        public void NotifyElementIsOutOfGraph(Element element)
        {
            if (m_ElementUnderCursor == element)
                m_ElementUnderCursor = null;
            if (m_HoveredElement == element)
                UpdateHoveredElement(null);
            if (m_CapturedElement == element)
                ReleaseCapture(true);
            if (m_FocusedElement == element)
                ReleaseFocus();

            // Recursing means any descendant held as hovered, captured or focused is cleared too.
            foreach (Element child in element.Children)
                NotifyElementIsOutOfGraph(child);
        }
        #endregion
    }
}
