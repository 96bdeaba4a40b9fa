/*
 * Keeps the table of voice commands, turns the active entries into a recognition grammar for a
 * SapiListen instance, and forwards recognised phrases that map to an active command. Initialize
 * merges a command list into the table and attaches the recognition handler. UpdateRule pushes the
 * grammar, and SearchCmd maps spoken text to a command number. LoadData and SaveData move the
 * Voice, Custom and Active values through XML but not CmdNo, so command numbers come from the list
 * given to Initialize, which removes entries whose number is zero.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Xml;
using Interrupt;

namespace ControlLibrary
{
    /// <summary>
    /// テーブル構成クラス
    /// </summary>
    public class VoiceTable
    {
        /// <summary>
        /// Zero means no command; Initialize drops such entries.
        /// </summary>
        public int CmdNo = 0;        //コマンド
        public string Voice = "";       //音声定義名
        /// <summary>
        /// When non-empty, this text replaces Voice both in the grammar and when matching
        /// recognised text.
        /// </summary>
        public string Custom = "";      //カスタム定義
        /// <summary>
        /// Inactive entries stay in the table but are left out of the grammar, the forwarded events
        /// and SearchCmd.
        /// </summary>
        public bool Active = true;      //定義有効・無効
    }

    /// <summary>
    /// 音声認識管理クラス
    /// </summary>
    public class VoiceManager
    {
        /// <summary>
        /// Guards against the handler running again while a recognition is still being processed.
        /// </summary>
        bool _listen = false;

        public List<VoiceTable> Commands { get; private set; } = new List<VoiceTable>();
        public bool Active { get { return VListen.Active; } }   //動作中
        public bool Enable { get { return VListen.Enable; } }   //有効, 無効
        public SapiListen VListen { get; private set; } = new SapiListen();

        /// <summary>
        /// Raised only for recognised text that matches an active command.
        /// </summary>
        public event EventListenHandler EventRecognition;

        public VoiceManager()
        {
       }

        public bool SetState(bool listen)
        {
            // Passes the listening state straight to the listener without rebuilding the grammar.
            return VListen.SetState(listen);
        }

        //初期化
        public bool Initialize(string code, bool listen, List<VoiceTable> list = null)
        {
            //定義テーブル統合
            if (list != null)
            {
                // Entries are matched by Voice. A new name adds the given object itself, while a
                // known name only takes the new CmdNo and keeps its Custom and Active, e.g. a
                // loaded entry "Open" with CmdNo 0 and Custom "start" gets CmdNo 5 from a list
                // entry "Open"/5.
                foreach (VoiceTable table in list)
                {
                    VoiceTable voice = Commands.Find((s) => s.Voice == table.Voice);
                    if (voice == null)
                        Commands.Add(table);
                    else
                        voice.CmdNo = table.CmdNo;  //コマンドの更新
                }
            }
            // Entries loaded from XML but absent from the list still have CmdNo 0 here and are
            // removed.
            Commands.RemoveAll((cmd) => cmd.CmdNo == 0);    //コマンドを持たない登録を削除

            // The recognition handler is attached only after a successful init, and only once
            // however often Initialize is called.
            if (VListen.Initialize(code))
            {
               VListen.EventRecognition -= new EventListenHandler(VListen_EventRecognition);
               VListen.EventRecognition += new EventListenHandler(VListen_EventRecognition);
                // The grammar is built only once the listener has initialised; on failure the
                // table is merged but no grammar is set.
                UpdateRule(listen);
                return true;
            }
            return false;
        }

        //受信イベント処理
        private void VListen_EventRecognition(object sender, ListenArgs e)
        {
            if (_listen) return;
            _listen = true;

            // Recognised text is compared with Custom when that is set, otherwise with Voice; the
            // first match in table order wins.
            VoiceTable voice = Commands.Find((s) => string.IsNullOrEmpty(s.Custom) ? s.Voice == e.Text : s.Custom == e.Text);
            if (voice != null && voice.Active)
            {
                EventRecognition?.Invoke(sender, e);
            }
            _listen = false;
        }

        //文法更新
        public void UpdateRule(bool listen)
        {
            List<string> cmds = new List<string>();

            foreach (VoiceTable cmd in Commands)
            {
                if (cmd.Active)
                {
                    string text = (string.IsNullOrEmpty(cmd.Custom) ? cmd.Voice : cmd.Custom);
                    cmds.Add(text);
                }
            }
            if (cmds.Count == 0)
                cmds.Add("xdummy"); //文法が0でもエラーにならないようにするもの

            // The grammar is swapped while the listener is paused, and then the requested
            // listening state is applied.
            VListen.Pause();
            VListen.SetRule(cmds);
            VListen.Resume();
            VListen.SetState(listen);
        }

        //コマンドの検索
        public int SearchCmd(string cmd)
        {
            // Returns -1 for unknown or inactive text, otherwise the command number.
            VoiceTable voice = Commands.Find((s) => string.IsNullOrEmpty(s.Custom) ? s.Voice == cmd : s.Custom == cmd);
            if (voice == null || !voice.Active) return -1;

            return voice.CmdNo;
        }

        //音声認識の設定
        public bool RuleUpdate(bool auto = true, bool dark = false)
        {
            // Detaching while the settings dialog is open keeps recognitions made during editing
            // from being forwarded; attaching afterwards also hooks up the handler if Initialize
            // never did.
            VListen.EventRecognition -= new EventListenHandler(VListen_EventRecognition);

            //音声コマンド認識の設定
            VoiceSetDlg dlg = new VoiceSetDlg(this, auto, dark);
            dlg.ShowDialog();
            System.Windows.Input.InputMethod.Current.ImeState = System.Windows.Input.InputMethodState.Off;

            VListen.EventRecognition += new EventListenHandler(VListen_EventRecognition);
            // Reports whether the settings dialog marked a change.
            return dlg.isUpdate;
        }

        /// <summary>
        /// Expects the reader to be on the VoiceData element; Commands is cleared first, so loading
        /// replaces the whole table.
        /// </summary>
        public void LoadData(XmlReader rd)
        {
            Commands.Clear();
            // An empty <VoiceData /> has no end tag, so it ends the section where it stands.
            if (rd.Name == "VoiceData" && rd.IsEmptyElement) return;

            while (rd.Read())
            {
                //Dataタイトル
                if (rd.Name == "VoiceData" && (rd.NodeType == XmlNodeType.EndElement || rd.IsEmptyElement)) break;
                // Each element met at this level opens a new entry, which is added only when the
                // matching Data end tag is read.
                if (rd.NodeType == XmlNodeType.Element)
                {
                    VoiceTable voice = new VoiceTable();
                    while (rd.Read())
                    {
                        //ボタンタグ
                        if (rd.NodeType == XmlNodeType.EndElement && rd.Name == "Data")
                        {
                            Commands.Add(voice);
                            break;
                        }
                        if (rd.NodeType == XmlNodeType.Element)
                        {
                            switch (rd.Name)
                            {
                                // CheckValue is given the default for each field: empty text for
                                // Voice and Custom, true for Active. Unknown child elements are
                                // skipped.
                                case "Voice": voice.Voice = Libs.CheckValue(rd.ReadString(), ""); break;
                                case "Custom": voice.Custom = Libs.CheckValue(rd.ReadString(), ""); break;
                                case "Active": voice.Active = Libs.CheckValue(rd.ReadString(), true); break;
                            }
                        }
                    }
                }
            }
        }

        public void SaveData(XmlWriter wt)
        {
            // Writes one Data element per entry in table order; Active becomes True or False, and
            // CmdNo is not written.
            wt.WriteStartElement("VoiceData");

            foreach (VoiceTable voice in Commands)
            {
                wt.WriteStartElement("Data");
                wt.WriteElementString("Voice", voice.Voice);
                wt.WriteElementString("Custom", voice.Custom);
                wt.WriteElementString("Active", $"{voice.Active}");

                wt.WriteEndElement();
            }
            wt.WriteEndElement();
        }
    }
}
