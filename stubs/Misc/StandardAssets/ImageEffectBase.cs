// Stand-in for Unity Standard Assets (UnityStandardAssets.ImageEffects.ImageEffectBase): the base of
// full-screen effects; nothing is rendered headless.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;

        Material m_Material;

        /// <summary>
        /// Made from <see cref="shader"/> on first use.
        /// </summary>
        protected Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material(shader);
                }
                return m_Material;
            }
        }
    }
}
