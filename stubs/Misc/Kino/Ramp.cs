// Stand-in for Kino (Kino.Ramp): the colour-ramp image effect; its settings are only stored,
// nothing is rendered headless.
using UnityEngine;

namespace Kino
{
    public class Ramp : MonoBehaviour
    {
        public enum BlendMode { Multiply, Screen, Overlay, HardLight, SoftLight }

        public Color color1;
        public Color color2;
        public float angle;
        public float opacity;
        public BlendMode blendMode;
        public Shader _shader;
    }
}
