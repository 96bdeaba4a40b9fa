/*
 * Runs a PopupRing on a separate STA thread that has its own Dispatcher loop. Start takes the
 * owner out of topmost, places the ring at the owner's top-left corner, and launches the thread.
 * Counter and Stop marshal their work onto the popup's Dispatcher. End waits out any stop in
 * progress, then closes the window and awaits the signal from its Closed handler. It then makes
 * the owner topmost again. Calls must run in the order Start, any Counter or Stop calls, then End.
 * End awaits the source that Start creates, and only End clears the thread field that allows Start
 * to run again.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Windows;
using System.Threading;
using System.Windows.Interop;

namespace ControlLibrary
{
    /// <summary>
    /// 計數 loading task
    /// </summary>
    public class PopupTask
    {
        /// <summary>
        /// The owner's handle is kept so End can make the owner topmost again.
        /// </summary>
        IntPtr _hwnd = IntPtr.Zero;
        Thread _thr;
        PopupRing _win;
        /// <summary>
        /// Completed by the popup's Closed handler; End awaits it.
        /// </summary>
        TaskCompletionSource<bool> _tcs;
        /// <summary>
        /// 是否在提示中
        /// </summary>
        public bool isAlive { get { return null != _thr; } }
        /// <summary>
        /// 開始提示
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="func"></param>
        /// <param name="type"></param>
        /// <param name="count"></param>
        public void Start(Window owner, Func<bool> func, RingType type = RingType.Solid, bool count = false)
        {
            // A second Start before End is ignored, because only End clears _thr.
            if (null != _thr) return;

            _hwnd = new WindowInteropHelper(owner).Handle;
            Win32API.SetWindowPos(_hwnd, -2 /* HWND_NOTOPMOST */, 0, 0, 0, 0, Win32API.SWP_NOMOVE | Win32API.SWP_NOSIZE);

            // Setting this static makes every PopupRing opened later appear at the owner's
            // top-left screen point instead of centered.
            PopupRing.LeftTop = owner.PointToScreen(new Point(0, 0));
            _tcs = new TaskCompletionSource<bool>();

            _thr = new Thread(state =>
            {
                var t = (Type)state;
                // The type arrives as the thread's start state, and the argument array must match
                // PopupRing's (RingType, bool) constructor.
                _win = Activator.CreateInstance(t, new object[] { type, count }) as PopupRing;
                _win.StopFunc = func;
                // Runs on the popup thread however the window closes: through the stop path with
                // StopFunc returning true, or through End.
                _win.Closed += (s, e) =>
                {
                    _win = null;
                    // The thread's Dispatcher loop ends with its window, so the thread exits.
                    ((Window)s).Dispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                    // Completing the source here is what lets the await in End return.
                    _tcs.SetResult(true);
                };
                _win.Show();
                // Dispatcher.Run blocks this thread and pumps messages for the window until the
                // shutdown above.
                Dispatcher.Run();
            });
            // WPF windows must be created on an STA thread.
            _thr.SetApartmentState(ApartmentState.STA);
            // As a background thread, it does not keep the process alive.
            _thr.IsBackground = true;
            _thr.Start(typeof(PopupRing));
        }
        /// <summary>
        /// 傳值改變
        /// </summary>
        /// <param name="msg"></param>
        public void Counter(string msg)
        {
            // The field is read into a local because the popup thread sets _win to null; the inner
            // check covers a close between this point and the dispatched call.
            var win = _win;
            if (win == null) return;
            // Invoke returns once the lambda reaches its await, so the caller does not wait for
            // the delay.
            win.Dispatcher.Invoke(async () =>
            {
                if (_win != null)
                {
                    _win.Counter(msg);
                    await Task.Delay(1);
                }
            });
        }
        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            var win = _win;
            if (win == null) return;
            win.Dispatcher.Invoke(() =>
            {
                if (_win != null)
                {
                    // Uses the same path as the button, so StopFunc decides whether the window
                    // closes.
                    _win.stopBtn_Click(this, null);
                }
            });
        }
        /// <summary>
        /// 結束end
        /// </summary>
        /// <returns></returns>
        public async Task End()
        {
            // Skipped when the window has already closed, in which case End only awaits the
            // completed source.
            if (null != _win)
            {
                while (_win?.StopHold == true) await Task.Delay(1); // 確保不是有人正在占用中
                var win = _win;
                if (null != win)
                {
                    win.Dispatcher.Invoke(() =>
                    {
                        if (null != _win) _win.Close();
                    });
                }
            }
            // Start must have been called first, since this awaits the source it created.
            await _tcs.Task;
            // Clearing _thr makes isAlive false and allows Start to run again.
            _thr = null;
            // The owner is made topmost here, whatever its state was before Start.
            Win32API.SetWindowPos(_hwnd, Win32API.HWND_TOPMOST, 0, 0, 0, 0, Win32API.SWP_NOMOVE | Win32API.SWP_NOSIZE);
        }
    }
}
