// Stands in for Unity's UnityEngine.WWW and UnityEngine.WWWForm: HTTP GET/POST for http:// URLs and file reads for
// file:// URLs, run in the background; a coroutine yielding the WWW resumes once isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> mFields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            mFields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        internal HttpContent Content()
        {
            return new FormUrlEncodedContent(mFields);
        }
    }

    public sealed class WWW
    {
        static readonly HttpClient sHttp = new HttpClient();
        readonly string mUrl;
        volatile bool mDone;
        byte[] mBytes;
        string mError;
        AssetBundle mAssetBundle;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            mUrl = url;
            Task.Run(() => Fetch(form));
        }

        void Fetch(WWWForm form)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(mUrl, UriKind.Absolute, out uri))
                    mError = "<url> malformed";
                else if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                {
                    using (HttpResponseMessage response = form == null
                        ? sHttp.GetAsync(uri).Result
                        : sHttp.PostAsync(uri, form.Content()).Result)
                    {
                        mBytes = response.Content.ReadAsByteArrayAsync().Result;
                        if (response.StatusCode == System.Net.HttpStatusCode.NotFound && IsBundle(uri))
                            mBytes = new byte[0];
                        else if (!response.IsSuccessStatusCode)
                            mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                else if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath))
                        mBytes = File.ReadAllBytes(uri.LocalPath);
                    else if (IsBundle(uri))
                        mBytes = new byte[0];
                    else
                        mError = "Couldn't open file " + uri.LocalPath;
                }
                else
                    mError = "Unsupported URL";
            }
            catch (Exception e)
            {
                mError = e.GetBaseException().Message;
            }
            mDone = true;
        }

        // A bundle that is not there stands as a blank one (its art is missing, not the code that loads it).
        static bool IsBundle(Uri uri)
        {
            return uri.AbsolutePath.EndsWith(".assetbundle", StringComparison.OrdinalIgnoreCase);
        }

        public bool isDone
        {
            get { return mDone; }
        }

        // Null while loading and when all went well.
        public string error
        {
            get { return mDone ? mError : null; }
        }

        public byte[] bytes
        {
            get
            {
                Ready();
                return mError == null ? mBytes : new byte[0];
            }
        }

        public string text
        {
            get
            {
                byte[] data = bytes;
                int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, start, data.Length - start);
            }
        }

        // An image as a texture; anything else as a placeholder prefab named after the file (the bundles are missing)
        // carrying the scripts that a .assetbundle file names, one a line ('#' starts a comment): a panel's art is
        // missing, not its code.
        public AssetBundle assetBundle
        {
            get
            {
                Ready();
                if (mError != null)
                    return null;
                if (mAssetBundle == null)
                {
                    string name = Path.GetFileNameWithoutExtension(new Uri(mUrl).LocalPath);
                    Texture2D image = Image(name);
                    mAssetBundle = new AssetBundle(name, image != null ? image : (Object)Placeholders.Prefab(name, IsBundle(new Uri(mUrl)) ? text : ""));
                }
                return mAssetBundle;
            }
        }

        Texture2D Image(string name)
        {
            int w, h;
            if (mError != null || !Texture2D.ImageSize(mBytes, out w, out h))
                return null;
            Texture2D t = new Texture2D(w, h);
            t.name = name;
            return t;
        }

        void Ready()
        {
            if (!mDone)
                throw new InvalidOperationException("WWW is not ready downloading yet");
        }
    }
}
