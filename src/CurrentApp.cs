/*
 * Keeps one running instance per key across processes. An instance that finds no other creates a
 * named mutex from the key plus its process ID, and a later instance detects it by trying to open
 * that name for each candidate process. When an instance is found, CheckCurrent activates its
 * window and passes it the data string. The window handle comes from the process or, failing that,
 * from a shared memory map the running instance filled through MMFData. CurrentApp and MMFData
 * each keep one kernel object open until Close, and other processes can find the name only while a
 * handle to it is open.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Reflection;
using System.Threading;

namespace ControlLibrary
{
    /// <summary>
    /// 実行中アプリ検索クラス
    /// 使用後Close() を呼び出すこと
    /// </summary>
    public class CurrentApp
    {
        /// <summary>
        /// Set only when CheckCurrent finds another instance, even when change is false; nothing in
        /// this class resets it.
        /// </summary>
        public bool isRun { get; private set; } = false;

        /// <summary>
        /// Holds either the mutex opened on another instance or the one this instance created;
        /// Close closes whichever was assigned last.
        /// </summary>
        private Mutex? _newinstanceMutex;

        /// <summary>
        /// 実行中アプリケーション
        /// </summary>
        /// <returns>戻り左__true:起動中、false起動中なし</returns>
        public (nint Hwnd, bool IsRunning) SearchCurrent(string key)
        {
            var productName = string.Empty;
            // The entry assembly's product name narrows the search to processes with that name;
            // with no product attribute, every process on the machine is tried.
            if (Attribute.GetCustomAttribute(Assembly.GetEntryAssembly()!, typeof(AssemblyProductAttribute)) is AssemblyProductAttribute attr)
            {
                productName = attr.Product;
            }
            var processes = string.IsNullOrEmpty(productName) ? Process.GetProcesses() : Process.GetProcessesByName(productName);
            try
            {
                foreach (var p in processes)
                {
                    try
                    {
                        // OpenExisting throws when no mutex with that name exists, and the empty
                        // catch then moves on to the next process; a successful open marks p as a
                        // running instance.
                        _newinstanceMutex = Mutex.OpenExisting(key + p.Id);
                        
                        try
                        {
                            _newinstanceMutex.ReleaseMutex();
                        }
                        catch(Exception)
                        {
                            // メモリが開放時に変更される場合
                            // そのまま競合するので考慮しない
                            // ※タイミングによる、全開放タイミングで起動した場合に起こる
                        }
                        // MainWindowHandle can be zero, for example for a process without a main
                        // window, and CheckCurrent then reads the handle from MMFData.
                        return (p.MainWindowHandle, true);
                    }
                    catch(Exception)
                    {
                    }
                }
            }
            finally
            {
                // Disposes each Process object, including the one whose window handle is returned;
                // the returned value is a plain nint copied out beforehand.
                foreach (var p in processes)
                {
                    p.Dispose();
                }
            }
            return (IntPtr.Zero, false);
        }

        /// <summary>
        /// 実行中アプリケーションの呼び出し
        /// </summary>
        /// <param name="key">固有 dataを送る場合接尾とする</param>
        /// <returns>true新規起動大丈夫 false現在起動中</returns>
        public bool CheckCurrent(string key, string data = "", bool change = true)
        {
            var current = SearchCurrent(key);
            if (false == current.IsRunning)
            {
                // Creates the name key plus this process's ID, which is the name SearchCurrent
                // looks for, and releases ownership at once. The handle kept in _newinstanceMutex
                // keeps the name alive until Close.
                _newinstanceMutex = new Mutex(true, key + Process.GetCurrentProcess().Id);
                _newinstanceMutex.ReleaseMutex();
                
                return true;
            }
            isRun = true;
            if (false == change)
            {
                return false;
            }
            var hwnd = current.Hwnd;
            // Zero means the found process gave no main window; the fallback reads the handle the
            // running instance stored under the same key with MMFData.SetMMFData.
            if (IntPtr.Zero == hwnd)
            {
                #region キャプチャ情報あり

                // ハンドル取得
                hwnd = MMFData.GetIntPtr(key);
                if (IntPtr.Zero == hwnd)
                {
                    // ハンドルが取れないとき
                    return false;
                }

                #endregion
            }
            // 最小化チェック
            if (0 != Win32API.IsIconic(hwnd))
            {
                // 通常サイズに戻す
                Win32API.ShowWindow(hwnd, (int)Win32API.ShowWindowCommands.Restore);
            }
            Win32API.SetForegroundWindow(hwnd);
            // 大きさ取得用
            var myWindow = Process.GetCurrentProcess().MainWindowHandle;
            // 情報を送る
            Win32API.SendCopyData(hwnd, myWindow, data);
            // False on this path means another instance exists and has been brought to the
            // foreground with the data.
            return false;
        }

        /// <summary>
        /// クローズ
        /// </summary>
        public void Close()
        {
            _newinstanceMutex?.Close();
            _newinstanceMutex = null;
        }
    }
    /// <summary>
    /// Shares one value between processes through a named memory-mapped file: an instance creates
    /// and owns the mapping, and the static readers open it by name from any process.
    /// </summary>
    public class MMFData
    {
        private System.IO.MemoryMappedFiles.MemoryMappedFile? _mmfHandle;

        public bool SetMMFData(string key, nint winHandle)
        {
            // Each object owns at most one mapping, so a second Set call returns false until
            // Close.
            if (_mmfHandle is not null)
            {
                return false;
            }
            try
            {
                // CreateNew fails if the name is already taken; the failure is caught and reported
                // as false.
                _mmfHandle = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateNew(key, 64);
                var accessor = _mmfHandle.CreateViewAccessor();
                // Only the handle's 32-bit value is stored, at offset 0, to match the ReadInt32 in
                // GetIntPtr.
                accessor.Write(0, winHandle.ToInt32());
                accessor.Dispose();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static nint GetIntPtr(string key)
        {
            try
            {
                // 指定の名前で作成されているものを開く
                // 開けないとき
                var mmf = System.IO.MemoryMappedFiles.MemoryMappedFile.OpenExisting(key);
                // アクセスレーザー作成
                var accessor = mmf.CreateViewAccessor();
                // 項目を読む
                var winHandle = (nint)accessor.ReadInt32(0);
                // 後始末
                accessor.Dispose();
                mmf.Dispose();
                return winHandle;
            }
            catch (Exception)
            {
            }
            // Reached when opening or reading throws, such as when no instance has created the
            // mapping; zero is returned as "no handle".
            return IntPtr.Zero;
        }


        public bool SetMMFData(string key, string str)
        {
            if (_mmfHandle is not null)
            {
                return false;
            }
            try
            {
                var data = str.ToCharArray();
                // The layout is a 4-byte char count followed by UTF-16 chars: "abc" needs 4 + 3 *
                // 2 = 10 bytes.
                _mmfHandle = System.IO.MemoryMappedFiles.MemoryMappedFile.CreateNew(key, 4 + data.Length * sizeof(char));
                var accessor = _mmfHandle.CreateViewAccessor();
                accessor.Write(0, data.Length);
                accessor.WriteArray(4, data, 0, data.Length);
                accessor.Dispose();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static string? GetString(string key)
        {
            try
            {
                // 指定の名前で作成されているものを開く
                // 開けないとき
                var mmf = System.IO.MemoryMappedFiles.MemoryMappedFile.OpenExisting(key);
                // アクセスレーザー作成
                var accessor = mmf.CreateViewAccessor();
                // The count at offset 0 sizes the array, then the chars are read from offset 4,
                // mirroring the writer.
                var data = new char[accessor.ReadInt32(0)];
                accessor.ReadArray(4, data, 0, data.Length);
                string str = new string(data);
                // 後始末
                accessor.Dispose();
                mmf.Dispose();
                return str;
            }
            catch (Exception)
            {
            }
            // Null, unlike an empty string, signals that the mapping could not be opened or read.
            return null;
        }

        public void Close()
        {
            // Disposing the owned mapping lets the name disappear once no other process holds it
            // open.
            _mmfHandle?.Dispose();
            _mmfHandle = null;
        }
    }
}
