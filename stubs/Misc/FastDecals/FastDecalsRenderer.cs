// Stand-in for Fast Decals (FastDecalsInternal.FastDecalsRenderer): nothing is rendered headless;
// each decal drawn is recorded in drawnDecals.
using System.Collections.Generic;
using UnityEngine;

namespace FastDecalsInternal
{
    public class FastDecalsRenderer : MonoBehaviour
    {
        public struct Decal
        {
            public Vector3 position;
            public float size;
            public int index;
            public Color color;
            public Quaternion rotation;
        }

        public List<Decal> drawnDecals { get; } = new List<Decal>();

        public void DrawDecal(Vector3 pos, float size, int index, Color color, Quaternion rot)
        {
            drawnDecals.Add(new Decal { position = pos, size = size, index = index, color = color, rotation = rot });
        }
    }
}
