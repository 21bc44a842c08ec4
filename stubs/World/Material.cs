// Stand-in for Unity's Material: a shader and named properties kept in a dictionary, no drawing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();
        internal Renderer owner;

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetInt(string name, int value) { properties[name] = (float)value; }
        public void SetColor(string name, Color value) { properties[name] = value; }
        public void SetVector(string name, Vector4 value) { properties[name] = value; }

        public float GetFloat(string name) { return Get(name, 0f); }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }

        private T Get<T>(string name, T fallback)
        {
            object value;
            return properties.TryGetValue(name, out value) && value is T ? (T)value : fallback;
        }
    }
}
