/*
 * Fetches a web page through an optional proxy and scrapes a software name, a four-part version
 * and a store download link from it. The constructor sets the process-wide default web proxy and
 * builds the handler that GetHtml uses for every request. GetSoftVer calls GetHtml, then walks the
 * text with successive IndexOf searches, each starting from the previous match. Network failures
 * show a message box and yield an empty string, which GetSoftVer treats as failure.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace ControlLibrary
{
    public class SonetBlog
    {
        private HttpClientHandler _handler;

        public SonetBlog(string proxy = null)
        {
            // Clearing first means a null or empty proxy also removes any earlier setting; this
            // static property applies to the whole process.
            WebRequest.DefaultWebProxy = null;
            if (proxy != null && 0 < proxy.Length)
            {
                // The second argument makes local addresses bypass the proxy.
                WebRequest.DefaultWebProxy = new WebProxy(proxy, true);
            }

            _handler = new HttpClientHandler { Proxy = WebRequest.DefaultWebProxy };
        }

        public async Task<SoftVersion> GetSoftVer(string strURL)
        {
            SoftVersion res = new SoftVersion();
            // Result stays false on any early return, but fields filled before that point stay
            // set, such as Name when the history heading is missing.
            res.Result = false;
            string data = await GetHtml(strURL);

            if (string.IsNullOrEmpty(data)) return res;

            int index = data.IndexOf("dc:title=\"");
            if (index < 0) return res;
            int start = (index + "dc:title=\"".Length);
            index = data.IndexOf("\"", start);
            if (index < 0) return res;
            res.Name = data.Substring(start, index - start).Trim();

            index = data.IndexOf("<h2>履歴</h2>");
            if (index < 0) return res;

            index = data.IndexOf("version", index);
            if (index < 0) return res;
            start = (index + "version".Length);
            index = data.IndexOf(")", start);
            if (index < 0) return res;
            string vers = data.Substring(start, index - start).Trim();
            string[] splitVal = vers.Split('.');
            if (4 != splitVal.Length) return res;
            res.Ver = new Version(vers);

            index = data.IndexOf("https://apps.microsoft.com/store");
            if (index < 0) return res;
            start = index;
            index = data.IndexOf("\">", start);
            if (index < 0) return res;
            res.DL = data.Substring(start, index - start).Trim();
            // Replace swaps every "ja-jp" in the link, but only for users who are not Japanese
            // according to Lang.isJapan.
            if (0 < res.DL.IndexOf("ja-jp") && !Lang.isJapan)
            {
                res.DL = res.DL.Replace("ja-jp", "en-us");
            }

            res.Result = true;
            return res;
        }

        internal async Task<string> GetHtml(string url)
        {
            string data = string.Empty;

            try
            {
                HttpClient hc = new HttpClient(_handler);
                HttpResponseMessage response = await hc.GetAsync(url);
                response.EnsureSuccessStatusCode();

                // Passing true lets a byte order mark in the stream override this encoding.
                Encoding enc = await VectorRank.DetermineEncodingAsync(response);
                using (Stream stream = await response.Content.ReadAsStreamAsync())
                using (TextReader reader = new StreamReader(stream, enc, true))
                {
                    data = await reader.ReadToEndAsync();
                }
            }
            catch (Exception)
            {
                // Any failure, including a non-success status from EnsureSuccessStatusCode, leaves
                // data as the empty string.
                ShowNetError();
            }

            return data;
        }

        // Kept out of GetHtml so that WPF is loaded only when the error is shown.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowNetError()
        {
            MessageBox.Show(Properties.Resources.SO_E_Net, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
