// Stand-in for the Unity engine (UnityEngine 4.6): WWW, WWWForm and AssetBundle. WWW makes a real HTTP
// request (GET, or POST of the form) and finishes it in the constructor, so isDone is true at once.
// Asset bundles are never downloaded: LoadFromCacheOrDownload fails like an unreachable web.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private Object m_MainAsset;

        public Object mainAsset
        {
            // m_MainAsset is only ever cleared, never set, so this is always null, whereas Unity
            // gives the bundle's main asset.
            get { return m_MainAsset; }
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                m_MainAsset = null;
            }
        }
    }

    public class WWWForm
    {
        private List<string> m_Names = new List<string>();
        private List<string> m_Values = new List<string>();

        public void AddField(string fieldName, string value)
        {
            m_Names.Add(fieldName);
            m_Values.Add(value);
        }

        /// <summary>The body: application/x-www-form-urlencoded, UTF-8.</summary>
        internal byte[] data
        {
            get
            {
                StringBuilder body = new StringBuilder();
                for (int i = 0; i < m_Names.Count; i++)
                {
                    if (i > 0)
                    {
                        body.Append('&');
                    }
                    body.Append(Escape(m_Names[i])).Append('=').Append(Escape(m_Values[i]));
                }
                return Encoding.UTF8.GetBytes(body.ToString());
            }
        }

        // Uri.EscapeDataString refuses long strings on .NET Framework, so long values go in pieces.
        private static string Escape(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return "";
            }
            StringBuilder escaped = new StringBuilder();
            int start = 0;
            while (start < s.Length)
            {
                int count = Math.Min(30000, s.Length - start);
                if (start + count < s.Length && char.IsHighSurrogate(s[start + count - 1]))
                {
                    count--;
                }
                escaped.Append(Uri.EscapeDataString(s.Substring(start, count)));
                start += count;
            }
            return escaped.ToString();
        }
    }

    public class WWW : IDisposable
    {
        private const int TimeoutMs = 10000;

        private string m_Url;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private bool m_IsDone;

        public WWW(string url)
        {
            m_Url = url;
            // The caller's thread waits here for the whole request, up to TimeoutMs for the
            // response and for each read, whereas Unity's WWW returns at once and downloads in the
            // background.
            Request(null);
        }

        public WWW(string url, WWWForm form)
        {
            m_Url = url;
            Request(form != null ? form.data : new byte[0]);
        }

        private WWW(string url, string error)
        {
            m_Url = url;
            m_Error = error;
            m_IsDone = true;
        }

        /// <summary>No bundle is ever fetched: the request fails as with no network, and none is made.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, "Cannot connect to destination host");
        }

        public string url
        {
            get { return m_Url; }
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public float progress
        {
            get { return m_IsDone ? 1f : 0f; }
        }

        /// <summary>Null on success; "404 Not Found" for an HTTP error status, else the failure's message.</summary>
        public string error
        {
            get { return m_Error; }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public string text
        {
            get { return m_Error == null ? Encoding.UTF8.GetString(m_Bytes) : ""; }
        }

        public AssetBundle assetBundle
        {
            // This is always null, even after a successful request, whereas Unity builds a bundle
            // from the downloaded bytes.
            get { return null; }
        }

        /// <summary>
        /// The body is empty because the request has already finished in the constructor, whereas
        /// in Unity Dispose stops a download that is still in progress.
        /// </summary>
        public void Dispose()
        {
        }

        private void Request(byte[] postData)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_Url);
                request.Timeout = TimeoutMs;
                request.ReadWriteTimeout = TimeoutMs;
                // Straight to the address, whatever proxy the environment names.
                request.Proxy = null;
                if (postData != null)
                {
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ServicePoint.Expect100Continue = false;
                    request.ContentLength = postData.Length;
                    using (Stream body = request.GetRequestStream())
                    {
                        body.Write(postData, 0, postData.Length);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    m_Bytes = ReadAll(response.GetResponseStream());
                }
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response != null)
                {
                    m_Error = (int)response.StatusCode + " " + response.StatusDescription;
                    response.Close();
                }
                else
                {
                    m_Error = e.Message;
                }
            }
            catch (Exception e)
            {
                // A malformed or non-http address.
                m_Error = e.Message;
            }
            m_IsDone = true;
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
