// Stand-in for the Unity engine (UnityEngine.Material): plain, headless; see README.
// Nothing is drawn: the properties set on a material are stored by name and can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] Shader m_Shader;
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader) { m_Shader = shader; }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return Get<Texture>("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string name, Color value) { properties[name] = value; }
        public Color GetColor(string name) => Get<Color>(name);
        public void SetFloat(string name, float value) { properties[name] = value; }
        public float GetFloat(string name) => Get<float>(name);
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
        /// <summary>
        /// The offset is dropped and cannot be read back; Unity stores it.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value) { }

        /// <summary>
        /// Always true here; Unity returns false when the pass cannot be used.
        /// </summary>
        public bool SetPass(int pass) => true;

        T Get<T>(string name) => properties.TryGetValue(name, out object v) && v is T t ? t : default(T);
    }
}
