/*
 * Attaches per-control renderer objects to Windows Forms controls and uses them to change
 * scroll-bar behavior. Data keeps one instance per control in a weak table, each holding a
 * dictionary of renderers keyed by type. Create adds entries lazily, and Destroy removes them,
 * dropping the control's entry once its last renderer is gone. ScrollBarRenderer hooks the
 * background-color and paint events of a DataGridView, and the Layout event of any other
 * scrollable control. The Point overload of ScrollToControlSkip saves and clears a control's
 * non-public HScroll and VScroll flags and posts a message. The int overload, given that message,
 * or the next layout pass, puts the flags back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.AutoCAD.Internal.Forms
{
    public static partial class ControlRenderer
    {
        /// <summary>
        /// Returns true when a ScrollBarRenderer already exists or could be created for the
        /// control. Returns false for null, and for a disposed control that has no entry yet.
        /// </summary>
        public static bool ScrollBar(Control control)
        {
            return Data.Create<ScrollBarRenderer>(control, true) != null;
        }
        /// <summary>
        /// Forwards to ScrollBarRenderer; only a message equal to the posted value restores the
        /// saved scroll flags.
        /// </summary>
        public static void ScrollToControlSkip(ScrollableControl control, int message)
        {
            ScrollBarRenderer.ScrollToControlSkip(control, message);
        }
        /// <summary>
        /// Forwards to ScrollBarRenderer, which returns Point.Empty for a null control and
        /// otherwise the control's AutoScrollPosition.
        /// </summary>
        public static Point ScrollToControlSkip(ScrollableControl control)
        {
            return ScrollBarRenderer.ScrollToControlSkip(control);
        }
        private sealed partial class Data
        {
            /// <summary>
            /// Renderers for this control, keyed by their concrete type, so each renderer type has
            /// at most one instance per control.
            /// </summary>
            private readonly Dictionary<Type, Renderer> _dictionary;
            private readonly string _class;
            /// <summary>
            /// Cached window handle, set when the handle is created and reset to zero when it is
            /// destroyed.
            /// </summary>
            private IntPtr _handle;

            /// <summary>
            /// Caches the new handle, then lets every attached renderer redo its handle-dependent
            /// work.
            /// </summary>
            private void OnHandleCreated(object sender, EventArgs e)
            {
                if (sender is Control control)
                {
                    _handle = control.Handle;
                    foreach (Renderer renderer in _dictionary.Values)
                        renderer.HandleCreated(control);
                }
                // Keeps this instance reachable until the handler has finished.
                GC.KeepAlive(this);
            }
            private void OnHandleDestroyed(object sender, EventArgs e)
            {
                _handle = IntPtr.Zero;
            }
            private void OnDisposed(object sender, EventArgs e)
            {
                // Unhooks only when the control still had an entry, so a second Disposed call does
                // nothing.
                if (sender is Control control)
                    if (_table.Remove(control))
                    {
                        control.HandleCreated -= OnHandleCreated;
                        control.HandleDestroyed -= OnHandleDestroyed;
                        control.Disposed -= OnDisposed;
                    }
                GC.KeepAlive(this);
            }
            /// <summary>
            /// Two-level lazy lookup: the control's Data first, then the renderer of type T inside
            /// it. With create false, nothing is added and null means none exists. With create
            /// true, a disposed control still gets no new Data or renderer, but any existing ones
            /// are returned.
            /// </summary>
            public static T Create<T>(Control control, bool create) where T : Renderer, new()
            {
                if (control == null)
                    return null;
                // New entries are made only when creation is requested and the control is not
                // disposed.
                bool test = create && !control.IsDisposed;
                Renderer renderer; Data data = null;
                if (!_table.TryGetValue(control, out data))
                    if (test)
                    {
                        data = new Data(control);
                        _table.Add(control, data);
                    }
                if (data == null)
                    return null;
                data._dictionary.TryGetValue(typeof(T), out renderer);
                if (renderer == null)
                    if (test)
                    {
                        renderer = (T)(object)new T();
                        data._dictionary.Add(typeof(T), renderer);
                        // _data must be set before Attach and Update, because Update reads _data
                        // and Detach later reads _data.Handle.
                        renderer._data = data;
                        renderer.Attach(control);
                        // Runs HandleCreated at once when the window already exists; otherwise
                        // OnHandleCreated does it later.
                        renderer.Update(control);
                    }
                return (T)(object)renderer;
            }
            /// <summary>
            /// Looks up the existing renderer without creating one, removes it, and detaches it;
            /// returns true only if something was removed.
            /// </summary>
            public static bool Destroy<T>(Control control) where T : Renderer, new()
            {
                T renderer = Create<T>(control, false); if (renderer != null)
                {
                    Data data = renderer._data;
                    if (data != null)
                        if (data._dictionary.Remove(renderer.GetType()))
                        {
                            // Detach runs while _data is still set, because Detach reads
                            // _data.Handle.
                            renderer.Detach(control);
                            // When the last renderer leaves, the control's event hooks and its
                            // table entry go too, so a later Create starts from scratch.
                            if (data._dictionary.Count == 0)
                            {
                                control.HandleCreated -= data.OnHandleCreated;
                                control.HandleDestroyed -= data.OnHandleDestroyed;
                                _table.Remove(control);
                            }
                            renderer._data = null;
                            return true;
                        }
                }
                return false;
            }
            public string Class
            {
                get { return _class; }
            }
            public IntPtr Handle
            {
                get { return _handle; }
            }
            /// <summary>
            /// Weak keys let a control be collected without this table keeping it, or its Data,
            /// alive.
            /// </summary>
            private static readonly ConditionalWeakTable<Control, Data> _table = new ConditionalWeakTable<Control, Data>();
        }
        private abstract class Renderer
        {
            /// <summary>
            /// Owning Data; set by Create and cleared by Destroy after Detach.
            /// </summary>
            public Data _data;
            public abstract void Attach(Control control);
            public abstract void HandleCreated(Control control);
            public abstract void Detach(Control control);
            /// <summary>
            /// Reapplies handle-dependent state only when a handle exists; Create and the
            /// background-color handler call it after changing settings.
            /// </summary>
            public void Update(Control control)
            {
                if (_data.HandleCreated)
                    HandleCreated(control);
            }
        }
        private sealed partial class ScrollBarRenderer : Renderer
        {
            /// <summary>
            /// Non-public DataGridView properties, found by reflection, that give the grid's inner
            /// scroll bars.
            /// </summary>
            private static readonly PropertyInfo _dataGridViewHorizontalScrollBar;
            private static readonly PropertyInfo _dataGridViewVerticalScrollBar;

            /// <summary>
            /// Inner scroll bars of a DataGridView; each gets its own nested ScrollBarRenderer in
            /// Attach.
            /// </summary>
            private ScrollBar _hScroll;
            private ScrollBar _vScroll;
            /// <summary>
            /// Background color copied from the owning DataGridView into the nested scroll-bar
            /// renderers.
            /// </summary>
            private Color? _back;
            private bool _mouseEnter;

            [DllImport("user32.dll")]
            private static extern int GetWindowLongW(IntPtr hWnd, int nIndex);
            [DllImport("user32.dll")]
            private static extern IntPtr SendMessageW(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
            [DllImport("user32.dll")]
            private static extern bool PostMessageW(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

            /// <summary>
            /// Pushes the grid's new background color into the nested renderers that already exist,
            /// then reapplies them through Update.
            /// </summary>
            private void OnBackgroundColorChanged(object sender, EventArgs e)
            {
                if (sender is DataGridView control)
                {
                    {
                        ScrollBarRenderer renderer = Data.Create<ScrollBarRenderer>(_hScroll, false);
                        if (renderer != null)
                        {
                            renderer._back = control.BackgroundColor;
                            renderer._mouseEnter = true;
                            renderer.Update(_hScroll);
                        }
                    }
                    {
                        ScrollBarRenderer renderer = Data.Create<ScrollBarRenderer>(_vScroll, false);
                        if (renderer != null)
                        {
                            renderer._back = control.BackgroundColor;
                            renderer._mouseEnter = true;
                            renderer.Update(_vScroll);
                        }
                    }
                }
                GC.KeepAlive(this);
            }
            private void OnPaint(object sender, PaintEventArgs e)
            {
                // Fills the strip outside DisplayRectangle at its bottom with the grid background.
                // Example: a 200x100 grid with display (0,0,183,83) gives a width and height of
                // 17, so (183,83,17,17) is filled. When display.X is not 0, the strip starts at x
                // 0 instead.
                DataGridView control = sender as DataGridView; if (control != null)
                {
                    Rectangle display = control.DisplayRectangle;
                    int height = control.Height - display.Height, width = control.Width - display.Width;
                    // Nothing is painted unless both the width and height differences are
                    // positive.
                    if (height > 0)
                        if (width > 0)
                        {
                            display.Y = display.Bottom; display.Height = height;
                            display.X = display.X != 0 ? 0 : display.Right; display.Width = width;
                            using (SolidBrush back = new SolidBrush(control.BackgroundColor))
                                e.Graphics.FillRectangle(back, display);
                        }
                }
                GC.KeepAlive(this);
            }
            /// <summary>
            /// On each layout of a scrollable control with a handle, restores any saved HScroll and
            /// VScroll flags first. It then checks the value read from GetWindowLongW at index -16
            /// against mask 3145728, and sends message 133 when any of those bits are set.
            /// </summary>
            private void OnLayout(object sender, LayoutEventArgs e)
            {
                if (sender is ScrollableControl control)
                    if (control.IsHandleCreated)
                    {
                        Revert(control);
                        IntPtr hWnd = control.Handle;
                        if (hWnd != IntPtr.Zero)
                            if ((GetWindowLongW(hWnd, -16) & 3145728) != 0)
                                SendMessageW(hWnd, 133, IntPtr.Zero, IntPtr.Zero);
                    }
                GC.KeepAlive(this);
            }
            /// <summary>
            /// Restores only when both flags were saved, then clears both so the next save records
            /// fresh values.
            /// </summary>
            private void Revert(ScrollableControl control)
            {
                if (_hOld != null && _vOld != null)
                {
                    _scrollableControlHScroll.SetValue(control, _hOld);
                    object vOld = _vOld; _scrollableControlVScroll.SetValue(control, vOld);
                    _vOld = _hOld = null;
                }
            }
            /// <summary>
            /// For a DataGridView, the inner scroll bars get nested renderers and the grid's events
            /// are hooked. Any other scrollable control gets only a Layout hook. A control of
            /// neither kind gets no event hooks.
            /// </summary>
            public sealed override void Attach(Control control)
            {
                if (control is DataGridView dataGridView)
                {
                    {
                        // If the reflected value is not a ScrollBar, scrollBar is null and Create
                        // returns null, so that bar is skipped.
                        ScrollBar scrollBar = (_hScroll = _dataGridViewHorizontalScrollBar.GetValue(control) as ScrollBar);
                        {
                            ScrollBarRenderer renderer = Data.Create<ScrollBarRenderer>(scrollBar, true);
                            if (renderer != null)
                            {
                                renderer._back = dataGridView.BackgroundColor;
                                renderer.Update(_hScroll);
                            }
                        }
                    }
                    {
                        ScrollBar scrollBar = (_vScroll = _dataGridViewVerticalScrollBar.GetValue(control) as ScrollBar);
                        {
                            ScrollBarRenderer renderer = Data.Create<ScrollBarRenderer>(scrollBar, true);
                            if (renderer != null)
                            {
                                renderer._back = dataGridView.BackgroundColor;
                                renderer.Update(_vScroll);
                            }
                        }
                    }
                    dataGridView.BackgroundColorChanged += OnBackgroundColorChanged;
                    dataGridView.Paint += OnPaint;
                }
                else if (control is ScrollableControl)
                    control.Layout += OnLayout;
                GC.KeepAlive(this);
            }
            /// <summary>
            /// Undoes what Attach did, including destroying the nested scroll-bar renderers, and
            /// then passes the cached handle on with false.
            /// </summary>
            public sealed override void Detach(Control control)
            {
                if (control is DataGridView dataGridView)
                {
                    Data.Destroy<ScrollBarRenderer>(_hScroll);
                    Data.Destroy<ScrollBarRenderer>(_vScroll);
                    dataGridView.BackgroundColorChanged -= OnBackgroundColorChanged;
                    dataGridView.Paint -= OnPaint;
                }
                else if (control is ScrollableControl)
                    control.Layout -= OnLayout;
                {
                    IntPtr hWnd = _data.Handle;
                    nex(hWnd, false);
                }
                GC.KeepAlive(this);
            }

            /// <summary>
            /// Message number shared by the posting overload and the matching check in the int
            /// overload.
            /// </summary>
            private static int _scrollToControlSkip = 33596;
            private static readonly PropertyInfo _scrollableControlHScroll;
            private static readonly PropertyInfo _scrollableControlVScroll;
            /// <summary>
            /// Saved HScroll and VScroll values; both are non-null only between a save and the next
            /// Revert.
            /// </summary>
            private object _hOld;
            private object _vOld;
            /// <summary>
            /// Acts only on the one matching message, and only when the control already has a
            /// renderer.
            /// </summary>
            public static void ScrollToControlSkip(ScrollableControl control, /* 33596 */ int message)
            {
                if (message == _scrollToControlSkip)
                {
                    ScrollBarRenderer renderer = Data.Create<ScrollBarRenderer>(control, false);
                    if (renderer != null)
                        renderer.Revert(control);
                }
            }
            /// <summary>
            /// Only a control with a handle and an existing renderer is changed; the current
            /// AutoScrollPosition is returned in every non-null case.
            /// </summary>
            public static Point ScrollToControlSkip(ScrollableControl control)
            {
                if (control == null)
                    return Point.Empty;
                if (control.IsHandleCreated)
                {
                    ScrollBarRenderer renderer = Data.Create<ScrollBarRenderer>(control, false);
                    if (renderer != null)
                    {
                        // The current HScroll and VScroll values are saved, unless earlier values
                        // are still waiting for Revert, before both are forced to false, so that
                        // Revert can put them back later.
                        if (renderer._hOld == null || renderer._vOld == null)
                        {
                            renderer._hOld = _scrollableControlHScroll.GetValue(control);
                            renderer._vOld = _scrollableControlVScroll.GetValue(control);
                        }
                        // Both flags are forced off even when earlier saved values are kept.
                        _scrollableControlHScroll.SetValue(control, false);
                        _scrollableControlVScroll.SetValue(control, false);
                        {
                            IntPtr hWnd = control.Handle;
                            // Posted rather than sent, so the restore through the int overload
                            // happens later from the message queue.
                            PostMessageW(hWnd, (uint)_scrollToControlSkip, IntPtr.Zero, IntPtr.Zero);
                        }
                    }
                }
                return control.AutoScrollPosition;
            }
            /// <summary>
            /// Looks up the four non-public properties once, by name, for all instances.
            /// </summary>
            static ScrollBarRenderer()
            {
                _dataGridViewHorizontalScrollBar = typeof(DataGridView).GetProperty
                (
                    "HorizontalScrollBar",
                    BindingFlags.Instance | BindingFlags.NonPublic
                );
                _dataGridViewVerticalScrollBar = typeof(DataGridView).GetProperty
                (
                    "VerticalScrollBar",
                    BindingFlags.Instance | BindingFlags.NonPublic
                );
                _scrollableControlHScroll = typeof(ScrollableControl).GetProperty
                (
                    "HScroll",
                    BindingFlags.Instance | BindingFlags.NonPublic
                );
                _scrollableControlVScroll = typeof(ScrollableControl).GetProperty
                (
                    "VScroll",
                    BindingFlags.Instance | BindingFlags.NonPublic
                );
            }
        }
    }
}
