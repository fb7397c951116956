/*
 * Runs in the editor too, and every frame forces each listed font's texture to point filtering
 * with anisotropic filtering off.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SetFontNeares : MonoBehaviour {



    [SerializeField]
    private List<Font> fonts;
	
	// Update is called once per frame
	void Update () {
	    foreach(var f in fonts)
        {
            // This works through the font material's main texture. Each font therefore needs a
            // material with a texture.
            Material m = f.material;
            Texture t = m.mainTexture;

            t.filterMode = FilterMode.Point;
            t.anisoLevel = 0;
        }
	}
}
