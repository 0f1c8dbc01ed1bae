// Stands in for the engine: UnityEngine.WWW and WWWForm. http(s) is fetched with the framework's HttpClient in
// the background (isDone tells when); file:// and plain paths are read from disk at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();

        byte[] m_Bytes = new byte[0];
        string m_Error;
        Task m_Task;
        AssetBundle m_Bundle;

        public string url { get; private set; }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                m_Task = Fetch(url, form);
                return;
            }
            string path = Uri.UnescapeDataString(url.StartsWith("file://") ? url.Substring(7) : url);
            try { m_Bytes = File.ReadAllBytes(path); }
            catch (Exception e) { m_Error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Cannot connect to destination host" : e.Message; }
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage r = form == null ? await s_Client.GetAsync(url) : await s_Client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                m_Bytes = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { m_Error = e.Message; }
        }

        public bool isDone { get { return m_Task == null || m_Task.IsCompleted; } }
        /// <summary>
        /// Jumps from 0 to 1 when done, whereas Unity reports the share downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
        public string text { get { return isDone ? new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF') : ""; } }
        // The picture itself is not decoded: a blank texture stands in for it.
        public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && isDone && m_Error == null) { m_Bundle = AssetBundle.LoadFromMemory(m_Bytes); if (string.IsNullOrEmpty(m_Bundle.name)) m_Bundle.name = url.Substring(url.LastIndexOf('/') + 1); }
                return m_Bundle;
            }
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Dispose also aborts a download that is still running.
        /// </summary>
        public void Dispose() { }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}
