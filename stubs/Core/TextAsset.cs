// Stand-in for Unity's TextAsset: a text or binary file's contents.
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        /// <summary>
        /// Internal only; Unity's TextAsset also has a public string constructor.
        /// </summary>
        internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }

        public byte[] bytes { get { return (byte[])data.Clone(); } }

        public string text
        {
            get { using (var r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd(); }
        }

        public override string ToString() { return text; }
    }
}
