/*
 * Embeds a native child window in a WPF layout and fills it with one solid color. BuildWindowCore
 * registers a window class backed by a static procedure and creates the child under the WPF
 * parent, and DestroyWindowCore destroys it. UpdateBackground copies the instance color into
 * shared static state and invalidates the window so the procedure repaints.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace ControlLibrary;

public class PreviewHost : HwndHost, IDisposable
{
   private nint _hwndHost = nint.Zero;
   private const string CLASS_NAME = "PreviewHostWindowClass";
   public nint HostHandle => _hwndHost;

   /// <summary>
   /// Static because the static WndProc reads it, so every host paints with whichever color was
   /// last applied.
   /// </summary>
   private static Color _backgroundColor = Color.Black;
   public Color BackgroundColor { get; set; } = Color.Black;

   protected override HandleRef BuildWindowCore(HandleRef hwndParent)
   {
      Win32API.WNDCLASS wndc = new() { style = 0, lpfnWndProc = _wndProcDelegate, hInstance = Win32API.GetModuleHandle(null), lpszClassName = CLASS_NAME };
      Win32API.RegisterClass(ref wndc);

      // The style combines WS_CHILD and WS_VISIBLE, so the window is shown inside the WPF parent.
      _hwndHost = Win32API.CreateWindowEx(0, CLASS_NAME, "", 0x40000000 | 0x10000000, 0, 0, 100, 100, hwndParent.Handle, nint.Zero, wndc.hInstance, nint.Zero);

      return new HandleRef(this, _hwndHost);
   }

   protected override void DestroyWindowCore(HandleRef hwnd)
   {
      if (_hwndHost != nint.Zero)
      {
         Win32API.DestroyWindow(_hwndHost);
         _hwndHost = nint.Zero;
      }
   }

   public void UpdateBackground()
   {
      _backgroundColor = BackgroundColor;
      Win32API.InvalidateRect(_hwndHost, nint.Zero, true);
   }

   /// <summary>
   /// The static field keeps the delegate given to RegisterClass reachable, so it is not garbage
   /// collected while Windows still calls it.
   /// </summary>
   private static Win32API.WndProc _wndProcDelegate = WndProc;

   private static nint WndProc(nint hWnd, uint msg, nint wParam, nint lParam)
   {
      switch (msg)
      {
         case Win32API.WM_ERASEBKGND: // Paints the background color when new area is revealed.
            using (var g = Graphics.FromHdc(wParam))
            {
               g.Clear(_backgroundColor);
            }
            // A nonzero return tells Windows the background has been erased.
            return 1;
         case Win32API.WM_PAINT: // Paints the entire image background.
            Win32API.PAINTSTRUCT ps;
            using (var g = Graphics.FromHdc(Win32API.BeginPaint(hWnd, out ps)))
            {
               g.Clear(_backgroundColor);
            }
            // Runs after the Graphics is disposed, ending the paint cycle that BeginPaint opened.
            Win32API.EndPaint(hWnd, ref ps);
            return nint.Zero;

         case 0x02E0: // DPI change of the window.
            // This drops any color set through UpdateBackground until that method is called again.
            _backgroundColor = Color.Black;
            Win32API.InvalidateRect(hWnd, nint.Zero, true);
            return nint.Zero;
         default:
            return Win32API.DefWindowProc(hWnd, msg, wParam, lParam);
      }
   }
}
