/*
 * Walks a directory tree without recursion and reports the full path of each matching file through
 * IProgress, while staying pausable and cancellable. A stack holds the directories still to visit.
 * Each popped directory has its files reported first; when the constructor asked for all children,
 * its subdirectories are pushed afterwards. Cancellation through Cts ends the search quietly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace ControlLibrary
{
    public class FileSearch
    {
        private bool _AllChild = false;
        private bool _Paused = false;
        // 読めないフォルダは飛ばし、ほかは従来どおり (隠し・システムも含め Win32 の一致規則)
        private static readonly EnumerationOptions _Options = new EnumerationOptions { MatchType = MatchType.Win32, AttributesToSkip = 0 };

        public void Paused(bool pause = true)
        {
            _Paused = pause;
        }

        /// <summary>
        /// Created once per object and never replaced, so after Cancel every later SearchAsync call
        /// on the same object returns at its first check.
        /// </summary>
        public CancellationTokenSource Cts { get; private set; } = new CancellationTokenSource();

        public FileSearch(bool all = false)
        {
            _AllChild = all;
        }
        public async Task SearchAsync(DirectoryInfo root, string search, IProgress<string> onProgress)
        {
            try
            {
                int count = 0;
                var stack = new Stack<DirectoryInfo>();
                stack.Push(root);

                while (stack.Count > 0)
                {
                    Cts.Token.ThrowIfCancellationRequested();

                    var dir = stack.Pop();

                    // 指定したディレクトリのファイル列挙
                    string s = string.IsNullOrEmpty(search) ? "*" : search;
                    foreach (var file in dir.EnumerateFiles(s, _Options))
                    {
                        // Pausing polls every 100 ms; the token passed to Task.Delay lets
                        // cancellation interrupt the wait with OperationCanceledException, which
                        // is caught at the end.
                        while (_Paused && !Cts.Token.IsCancellationRequested)
                        {
                            await Task.Delay(100, Cts.Token);
                        }

                        Cts.Token.ThrowIfCancellationRequested();
                        count++;

                        onProgress?.Report(file.FullName);

                        await Task.Yield();
                        // Besides the yield after every file, a 1 ms delay at counts 100, 200 and
                        // so on gives other work on the context more room.
                        if(0 == count % 100)
                        {
                            await Task.Delay(1);
                        }
                    }

                    // サブディレクトリをスタックに追加
                    if (_AllChild)
                    {
                        foreach (var sub in dir.EnumerateDirectories("*", _Options))
                        {
                            stack.Push(sub);
                        }
                    }
                }
            }
            catch (OperationCanceledException) { }
        }
    }
}
