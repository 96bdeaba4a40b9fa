using System;
using System.Collections.Generic;
using System.Globalization;
using System.Speech.Recognition;
using ControlLibrary;

namespace Interrupt
{
    /// <summary>
    /// 音声認識クラス
    /// </summary>
    public class SapiListen
    {
        SpeechRecognitionEngine _engine;
        bool _running = false;      //認識の実行中 (完了通知まで)
        bool _resume = false;       //Pause前の状態

        public bool Active { get; private set; }            //認識中
        public bool Enable { get { return _engine != null; } }  //初期化済み

        public event EventListenHandler EventRecognition;

        //初期化
        public bool Initialize(string code)
        {
            if (_engine != null)
            {
                _engine.RecognizeCompleted -= Engine_RecognizeCompleted;
                _engine.Dispose();
                _engine = null;
                Active = false;
                _running = false;
            }

            SpeechRecognitionEngine engine = null;
            try
            {
                engine = new SpeechRecognitionEngine(new CultureInfo(code));
                engine.SetInputToDefaultAudioDevice();
                engine.SpeechRecognized += (s, e) => EventRecognition?.Invoke(this, new ListenArgs { Text = e.Result.Text });
                engine.RecognizeCompleted += Engine_RecognizeCompleted;
                _engine = engine;
                return true;
            }
            catch (Exception)
            {
                // No recognizer for the culture, no audio input, or not Windows.
                engine?.Dispose();
                return false;
            }
        }

        //認識する語句の設定
        public void SetRule(List<string> rules)
        {
            if (_engine == null) return;

            _engine.UnloadAllGrammars();
            GrammarBuilder builder = new GrammarBuilder(new Choices(rules.ToArray()));
            builder.Culture = _engine.RecognizerInfo.Culture;
            _engine.LoadGrammar(new Grammar(builder));
        }

        //認識の開始, 停止
        public bool SetState(bool listen)
        {
            if (_engine == null) return false;

            Active = listen;
            if (listen && !_running)
            {
                _engine.RecognizeAsync(RecognizeMode.Multiple);
                _running = true;
            }
            else if (!listen && _running)
            {
                _engine.RecognizeAsyncCancel();
            }
            return true;
        }

        //文法更新前の一時停止
        public void Pause()
        {
            _resume = Active;
            SetState(false);
        }

        //一時停止前の状態に戻す
        public void Resume()
        {
            if (_resume) SetState(true);
            _resume = false;
        }

        private void Engine_RecognizeCompleted(object sender, RecognizeCompletedEventArgs e)
        {
            // A cancel completes asynchronously; a start requested meanwhile begins here.
            _running = false;
            if (e.Error != null)
                Active = false;
            else if (Active)
                SetState(true);
        }
    }
}
