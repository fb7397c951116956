// Stand-in for Kino (Kino.Bokeh): the depth-of-field image effect; nothing is rendered headless.
using UnityEngine;

namespace Kino
{
    public class Bokeh : MonoBehaviour
    {
        public void Reset()
        {
        }
    }
}
