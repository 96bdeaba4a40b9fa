using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace ControlLibrary
{
    /// <summary>
    /// ソフトウェアライブラリのページからバージョン情報を読む
    /// </summary>
    public class VectorRank
    {
        private SonetBlog _web;

        public VectorRank(string proxy = null)
        {
            // The page is fetched as SonetBlog fetches its own: the same proxy handling and the
            // same error message on a failed fetch.
            _web = new SonetBlog(proxy);
        }

        public async Task<SoftVersion> GetSoftVer(string strURL)
        {
            SoftVersion res = new SoftVersion();
            res.Result = false;
            string data = await _web.GetHtml(strURL);

            // Empty data means the fetch failed and the error was already shown.
            if (string.IsNullOrEmpty(data)) return res;

            //ソフト名: 最初の見出し
            int index = data.IndexOf("<h1");
            if (index < 0) return res;
            index = data.IndexOf(">", index);
            if (index < 0) return res;
            res.Name = GetText(data, index + 1);
            if (res.Name.Length == 0) return res;

            //バージョン: 「バージョン」の後の文字列
            index = data.IndexOf("バージョン");
            if (index < 0) return res;
            string vers = GetText(data, index + "バージョン".Length);
            string[] splitVal = vers.Split('.');
            if (4 != splitVal.Length || !Version.TryParse(vers, out Version ver)) return res;
            res.Ver = ver;

            //ダウンロード: "/download/" を含むリンク
            int mark = data.IndexOf("/download/");
            if (mark < 0) return res;
            int start = data.LastIndexOf("href=\"", mark);
            if (start < 0) return res;
            start += "href=\"".Length;
            index = data.IndexOf("\"", start);
            if (index < mark) return res;
            // A relative link is resolved against the page address.
            if (!Uri.TryCreate(new Uri(strURL), data.Substring(start, index - start).Trim(), out Uri dl)) return res;
            res.DL = dl.AbsoluteUri;

            res.Result = true;
            return res;
        }

        /// <summary>
        /// The first text from start that is not empty, skipping tags; colons and blanks around it
        /// are trimmed.
        /// </summary>
        private static string GetText(string data, int start)
        {
            while (0 < start)
            {
                int index = data.IndexOf("<", start);
                if (index < 0) break;
                string text = data.Substring(start, index - start).Trim().Trim(':', '：').Trim();
                if (0 < text.Length) return text;
                start = data.IndexOf(">", index) + 1;
            }
            return string.Empty;
        }

        /// <summary>
        /// The charset of the Content-Type header, else the one a meta tag declares in the first
        /// 1024 bytes of the body, else UTF-8.
        /// </summary>
        public static async Task<Encoding> DetermineEncodingAsync(HttpResponseMessage response)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            string charset = response.Content.Headers.ContentType?.CharSet;
            if (string.IsNullOrEmpty(charset))
            {
                // The content stays buffered, so it can still be read after this.
                byte[] body = await response.Content.ReadAsByteArrayAsync();
                string head = Encoding.ASCII.GetString(body, 0, Math.Min(body.Length, 1024));
                int index = 0;
                while (string.IsNullOrEmpty(charset) && 0 <= (index = head.IndexOf("<meta", index, StringComparison.OrdinalIgnoreCase)))
                {
                    int end = head.IndexOf('>', index);
                    if (end < 0) break;
                    // Both <meta charset="..."> and <meta http-equiv content="...; charset=...">.
                    int pos = head.IndexOf("charset=", index, end - index, StringComparison.OrdinalIgnoreCase);
                    if (0 <= pos)
                        charset = head.Substring(pos + "charset=".Length, end - pos - "charset=".Length).TrimStart('"', '\'', ' ').Split('"', '\'', ' ', ';', '/')[0];
                    index = end;
                }
            }

            try
            {
                return string.IsNullOrEmpty(charset) ? Encoding.UTF8 : Encoding.GetEncoding(charset.Trim('"', ' '));
            }
            catch (ArgumentException)
            {
                return Encoding.UTF8;
            }
        }
    }
}
