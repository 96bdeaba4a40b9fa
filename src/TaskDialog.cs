using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ControlLibrary;

namespace ControlLibrary
{
    /// <summary>
    /// TaskDialogIndirect に渡す設定 (commctrl.h と同じ 1 バイト詰めの配置)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct TASKDIALOGCONFIG
    {
        public uint cbSize;
        public nint hwndParent;
        public nint hInstance;
        public int dwFlags;
        public int dwCommonButtons;
        public string pszWindowTitle;
        public nint hMainIcon;
        public string pszMainInstruction;
        public string pszContent;
        public uint cButtons;
        public nint pButtons;
        public int nDefaultButton;
        public uint cRadioButtons;
        public nint pRadioButtons;
        public int nDefaultRadioButton;
        public string pszVerificationText;
        public string pszExpandedInformation;
        public string pszExpandedControlText;
        public string pszCollapsedControlText;
        public nint hFooterIcon;
        public string pszFooter;
        public TaskDialogCallback pfCallback;
        public nint lpCallbackData;
        public uint cxWidth;
    }
}

namespace Interrupt
{
    /// <summary>
    /// コマンドリンク 1 件 (Note は本文の下の行に表示)
    /// </summary>
    public class CommandLink
    {
        public string Text { get; }
        public string Note { get; }
        public bool IsDefault { get; }
        public TASKDIALOG_RESULT Result { get; }

        public CommandLink(string text, string note, bool isDefault, TASKDIALOG_RESULT result)
        {
            Text = text;
            Note = note;
            IsDefault = isDefault;
            Result = result;
        }
    }

    /// <summary>
    /// コマンドリンクだけを選択肢にするタスクダイアログ
    /// </summary>
    public class TaskLinkCommandDialog
    {
        private const int TDF_USE_HICON_MAIN = 0x0002;
        private const int TDF_USE_COMMAND_LINKS = 0x0010;

        private readonly List<CommandLink> _links = new();

        public string Title { get; set; }
        public string Instruction { get; set; }
        public string Contents { get; set; }
        public nint MainIcon { get; set; }

        public void AddLink(CommandLink link) => _links.Add(link);

        /// <summary>
        /// ダイアログを表示し、選ばれたリンクの Result を返す。
        /// ボタン ID が IDCANCEL(2) と重なるため、Esc や閉じるボタンでは閉じられないようにしている
        /// </summary>
        public TASKDIALOG_RESULT Show(nint owner)
        {
            // TASKDIALOG_BUTTON { int nButtonID; PCWSTR pszButtonText; } を 1 バイト詰めで並べる
            int itemSize = sizeof(int) + IntPtr.Size;
            nint buttons = Marshal.AllocHGlobal(itemSize * _links.Count);
            var texts = new List<nint>();
            try
            {
                int defaultButton = 0;
                for (int i = 0; i < _links.Count; i++)
                {
                    var link = _links[i];
                    nint text = Marshal.StringToHGlobalUni(string.IsNullOrEmpty(link.Note) ? link.Text : link.Text + "\n" + link.Note);
                    texts.Add(text);
                    Marshal.WriteInt32(buttons, i * itemSize, (int)link.Result);
                    Marshal.WriteIntPtr(buttons, i * itemSize + sizeof(int), text);
                    if (link.IsDefault)
                    {
                        defaultButton = (int)link.Result;
                    }
                }

                var config = new TASKDIALOGCONFIG
                {
                    cbSize = (uint)Marshal.SizeOf<TASKDIALOGCONFIG>(),
                    hwndParent = owner,
                    dwFlags = TDF_USE_COMMAND_LINKS | (MainIcon != nint.Zero ? TDF_USE_HICON_MAIN : 0),
                    pszWindowTitle = Title,
                    hMainIcon = MainIcon,
                    pszMainInstruction = Instruction,
                    pszContent = Contents,
                    cButtons = (uint)_links.Count,
                    pButtons = buttons,
                    nDefaultButton = defaultButton
                };
                TaskMethods.TaskDialogIndirect(ref config, out int button, out _, out _);
                return (TASKDIALOG_RESULT)button;
            }
            finally
            {
                texts.ForEach(Marshal.FreeHGlobal);
                Marshal.FreeHGlobal(buttons);
            }
        }
    }
}
