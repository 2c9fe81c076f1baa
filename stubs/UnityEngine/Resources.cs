// Stand-in for UnityEngine.Resources and TextAsset (part of the plain Unity engine stand-in, see README): objects
// the player registered under a path, else files under src/Resources (copied beside the program) as TextAssets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        [SerializeField] byte[] m_Bytes = new byte[0];

        public TextAsset()
        {
        }

        public TextAsset(string _text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(_text);
        }

        public TextAsset(byte[] _bytes)
        {
            m_Bytes = _bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_Bytes); }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();

        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        // the player's part: an asset that Unity would keep under a Resources folder
        public static void Register(string _path, Object _asset)
        {
            s_registered[_path] = _asset;
        }

        internal static void Clear()
        {
            s_registered.Clear();
        }

        public static Object Load(string _path)
        {
            return Load(_path, typeof(Object));
        }

        public static T Load<T>(string _path) where T : Object
        {
            return (T)Load(_path, typeof(T));
        }

        /// <summary>
        /// Apart from registered objects, only TextAssets come from disk, and a file whose name
        /// matches becomes one whatever its extension; Unity turns only text-like files such as
        /// .txt, .json or .bytes into TextAssets and also loads other asset types.
        /// </summary>
        public static Object Load(string _path, Type _type)
        {
            if (_path != null && s_registered.TryGetValue(_path, out Object asset) && _type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (string.IsNullOrEmpty(_path) || !_type.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            string full = Path.Combine(Folder, _path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string file = Directory.GetFiles(dir).FirstOrDefault(f => f == full || Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && f.StartsWith(full + "."));
            return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(full) };
        }
    }
}
