// Stand-in for UnityEngine.WWW and the two download servers behind it: an https URL is read from
// the folder that WWW.folder names (one folder per host name, the URL's path below it), a file://
// URL from disk. Unset folder or missing file: an error and empty text, as when offline.
using System;
using System.IO;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public static string folder;
        public string text = "", error;
        public Texture2D texture;

        public WWW(string url)
        {
            var uri = new Uri(url);
            string path = uri.IsFile ? uri.LocalPath
                : folder == null ? null : Path.Combine(folder, uri.Host, uri.AbsolutePath.TrimStart('/'));
            if (path == null || !File.Exists(path))
            {
                error = "Cannot connect to " + url;
                return;
            }
            text = File.ReadAllText(path);
            texture = new Texture2D { name = Path.GetFileName(path) };
        }

        public override bool keepWaiting => false;
    }
}
