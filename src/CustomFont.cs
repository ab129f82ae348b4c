/*
 * Builds a display object for a string, usually a number, from per-character glyphs. Init maps the
 * first character of each glyphMap entry to either a sprite glyph or a mesh glyph and hides the
 * templates. CreateString then takes the sprite path when any sprite glyph is mapped and the mesh
 * path otherwise, placing one glyph per character under a new parent named "number" with the
 * chosen alignment. DeleteNum tears such a parent down again, and SetVisibility toggles it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomFont : MonoBehaviour
{
    public SpriteGameObject[]   numGlyphs;
    public GameObject[]         numGlyphGOs;
    /// <summary>
    /// Runs parallel to numGlyphs and numGlyphGOs: the first character of entry i names glyph i in
    /// whichever array is used.
    /// </summary>
    public string[]				glyphMap;
    /// <summary>
    /// Height used for every mesh glyph in row and column layout, and returned by GetCharHeight
    /// when there are no sprite glyphs.
    /// </summary>
    public  int                 glyphGoHeight;
    public  float               spaceWidth;
    public  enum EFontAlign
    {
        efa_center,
        efa_top_down,
        efa_left
    }

    private Dictionary<char, SpriteGameObject>  glyphNameToObject =     new Dictionary<char,SpriteGameObject>();

    /// <summary>
    /// Caches a mesh glyph template with its advance width, which is the mesh's horizontal vertex
    /// extent plus spacing. A null template, as used for space, keeps width 0 until Init overwrites
    /// it.
    /// </summary>
    private struct SGlyphGoDesc
    {
        public float            width;
        public GameObject       go;

        public SGlyphGoDesc(GameObject go, float spacing=4)
        {
            this.go = go;
            this.width = 0f;
            if (go != null)
            {
                var mf = go.GetComponent<MeshFilter>();
                var mesh = mf.mesh;
                this.width = ComputeMeshWidth(mesh) + spacing;
            }
        }

        private float ComputeMeshWidth(Mesh m)
        {
            float min = float.MaxValue, max = float.MinValue;
            foreach (var v in m.vertices)
            {
                if (v.x > max)
                    max = v.x;
                if (v.x < min)
                    min = v.x;
            }
            return max-min;
        }
    }
    private Dictionary<char, SGlyphGoDesc>      glyphNameToGODesc = new Dictionary<char, SGlyphGoDesc>();
    public float charSpacing = 4.0f;
    public string createName = string.Empty;
    /// <summary>
    /// Code of the first character of the formatted number zero, used to turn a digit character
    /// into an index into numGlyphs.
    /// </summary>
    private int unicodeZero;
    /// <summary>
    /// Runs Init on cf before building, so it works on a component whose Awake has not run. Running
    /// Init again just reassigns the same map entries by key.
    /// </summary>
    public static GameObject CreateStaticString( CustomFont cf, string str)
    {
        cf.Init();
        return cf.CreateString( str, 1.0f, CustomFont.EFontAlign.efa_center, null );
    }
    void Awake()
    {
        Init();
    }

    private void Init()
    {
        {
            var s = string.Format("{0:d}", 0);
            unicodeZero = (int) s[0];
        }

        // Sprite entry i is keyed by glyphMap[i][0], so glyphMap needs at least as many non-empty
        // entries as numGlyphs. When two entries share a first character, the later glyph wins.
        for (int i=0; i<numGlyphs.Length; i++)
        {
            glyphNameToObject[glyphMap[i][0]] = numGlyphs[i];
            numGlyphs[i].Visible = false;
        }

        // Mesh renderers are turned off so the templates stay hidden; only the instantiated copies
        // are shown.
        for (int i=0; i<numGlyphGOs.Length; i++)
        {
            glyphNameToGODesc[glyphMap[i][0]] = new SGlyphGoDesc(numGlyphGOs[i], charSpacing);
            numGlyphGOs[i].GetComponent<Renderer>().enabled = false;
        }

        // A space entry is added only for mesh fonts.
        if (glyphNameToGODesc.Count > 0)
        {
            var space = new SGlyphGoDesc(null, 4);
            space.width = spaceWidth;
            glyphNameToGODesc[' '] = space;
        }
    }

    public void SetVisibility(GameObject numGo, bool vis)
    {
        var sprites = numGo.GetComponentsInChildren<SpriteGameObject>();

        foreach (var sgo in sprites)
        {
            sgo.Visible =   vis;
        }

        // Renderers are toggled too, so mesh-glyph numbers are shown and hidden as well.
        var mrs = numGo.GetComponentsInChildren<Renderer>();
        foreach (var mr in mrs)
        {
            mr.enabled = vis;
        }
    }
   
    public int GetCharHeight()
    {
        return numGlyphs.Length > 0 ? numGlyphs[0].height : glyphGoHeight;
    }

    /// <summary>
    /// For sprite fonts, the code of zero is subtracted from c to get an index, so numGlyphs must
    /// be ordered from zero upward and c must be a digit; '7' gives index 7. For mesh fonts the
    /// cached width is read and truncated to int.
    /// </summary>
    public int GetCharWidth(char c)
    {
        int index = c - unicodeZero;
        return numGlyphs.Length > 0 ? numGlyphs[index].width : (int) glyphNameToGODesc[c].width;
    }

    /// <summary>
    /// Sprite glyphs are destroyed through SpriteGameObject.DestroyGameObject. When there are none,
    /// the children are treated as mesh glyphs and destroyed directly. Unity's Destroy takes effect
    /// at the end of the frame, and GC.Collect(0) collects only generation 0.
    /// </summary>
    public void DeleteNum( GameObject numGo )
    {
        var sprites = numGo.GetComponentsInChildren<SpriteGameObject>();

        for( int i = 0; i < sprites.Length; ++i )
        {
            SpriteGameObject.DestroyGameObject( sprites[i] );
            sprites[i] = null;
        }
        if (sprites.Length == 0)
        {
            for (int i = 0; i < numGo.transform.childCount; i++)
            {
                Destroy(numGo.transform.GetChild(i).gameObject);
            }
        }
        Destroy( numGo );
        System.GC.Collect(0);
    }
	

    public GameObject CreateString( string str, float scale=1.0f, EFontAlign align = EFontAlign.efa_center, Shader altShader=null ) 
    {
		if (glyphNameToObject.Count > 0)
		{
			return CreateStringSGO(str, scale, align, altShader);
		}
		else
		{
			return CreateStringGO(str, scale, align, altShader);
		}

	}

    public GameObject CreateStringSGO( string str, float scale=1.0f, EFontAlign align = EFontAlign.efa_center, Shader altShader=null ) 
    {
        GameObject parent = new GameObject( "number" );

        Vector3 vecScale = new Vector3(scale, scale, scale);
        int width = 0, height=0;
        var sprites = new List<SpriteGameObject>();

        // Every character must be a key of glyphNameToObject; the dictionary indexer throws
        // KeyNotFoundException for any other character, including space.
        foreach( char c in str )
        {
            // The sums give the total row width and, divided by str.Length below, the average
            // glyph height.
            width  += glyphNameToObject[c].width;
            height += glyphNameToObject[c].height;

            SpriteGameObject sgo = SpriteGameObject.CreateSpriteGameObject(glyphNameToObject[c].imageName, false);
            sprites.Add( sgo );			
            sgo.Flags = SpriteGameObject.ESpriteImageOriginFlags.ESIOF_UpperLeft;
            sgo.transform.parent        = parent.transform;
            sgo.transform.localPosition = Vector3.zero;
            if (altShader)
            {
                sgo.GetComponent<Renderer>().material.shader = altShader;
            }
        }


		switch (align)
		{
            case EFontAlign.efa_left:
            case EFontAlign.efa_center:
                {
                    // Glyphs use an upper-left origin, so the row starts half its total width to
                    // the left (at the origin when left-aligned) and moves up half the average
                    // glyph height. For three 20x30 glyphs at scale 1 that is xoffs -30 and yoffs 15.
                    float xoffs = (align == EFontAlign.efa_left) ? 0 : -((float)width) / 2;
                    float yoffs = str.Length == 0 ? 0 : (((float)height / str.Length) * 0.5f);
                    xoffs *= vecScale.x;
                    yoffs *= vecScale.y;

                    foreach (SpriteGameObject sgo in sprites)
                    {
                        sgo.transform.localPosition = new Vector3(xoffs, yoffs, 0);
                        sgo.transform.localScale = vecScale;
                        // Advances by the scaled width of the glyph just placed, so the glyphs sit
                        // edge to edge.
                        xoffs += (float)sgo.width * vecScale.x;
                    }
                }
                break;
            // Stacks the glyphs downward, each one lowered by the scaled height of the one above,
            // with the column centred on the first glyph's width.
            case EFontAlign.efa_top_down:
                {
                    float xoffs = -((float)sprites[0].width) / 2;
                    float yoffs = 0;
                    xoffs *= vecScale.x;

                    foreach (SpriteGameObject sgo in sprites)
                    {
                        sgo.transform.localPosition = new Vector3(xoffs, yoffs, 0);
                        sgo.transform.localScale = vecScale;
                        yoffs -= (float)sgo.height * vecScale.y;
                    }
                }
                break;
		}

		return parent;
    }


    public GameObject CreateStringGO(string str, float scale=1.0f, EFontAlign align = EFontAlign.efa_center, Shader altShader=null)
    {
        GameObject parent = new GameObject("number");

        Vector3 vecScale = new Vector3(scale, scale, scale);
        float width = 0, height=0;
        var sprites = new List<GameObject>();
        var widths = new List<float>();
        // Characters without a mesh entry are skipped, but str.Length below still counts them when
        // averaging the height.
        foreach (char c in str)
        {
            if (glyphNameToGODesc.ContainsKey(c))
            {
                // Widths are scaled here as they are summed, whereas the sprite path scales its
                // offsets afterwards.
                var w = glyphNameToGODesc[c].width * vecScale.x;
                widths.Add(w);
                width  += w;
                height += glyphGoHeight;
                GameObject go = (glyphNameToGODesc[c].go != null) ? (GameObject) Instantiate(glyphNameToGODesc[c].go) : 
                    new GameObject("space");

                if (go.GetComponent<Renderer>() != null)
                {
                    go.GetComponent<Renderer>().enabled = true;
                }
                go.SetActive(true);
                sprites.Add(go);
                go.transform.parent = parent.transform;
                go.transform.localPosition = Vector3.zero;
                if (altShader && go.GetComponent<Renderer>() != null) {
                    go.GetComponent<Renderer>().material.shader = altShader;
                }				
            }
        }

        switch (align)
        {
            case EFontAlign.efa_left:
            case EFontAlign.efa_center:
            {
                float xoffs = (align == EFontAlign.efa_left) ? 0 : -((float)width) / 2;
                float yoffs = str.Length == 0 ? 0 : (((float)height / str.Length) * 0.5f);
                int widthsIndex = 0;
                foreach (GameObject go in sprites)
                {
                    // Each glyph is placed at its left edge plus half its width. For two centred
                    // glyphs 10 wide, xoffs starts at -10 and the glyphs land at -5 and 5.
                    go.transform.localPosition = new Vector3(xoffs+widths[widthsIndex]*0.5f, yoffs, 0);
                    go.transform.localScale = vecScale;
                    xoffs += widths[widthsIndex];
                    widthsIndex++;
                }
            }
                break;
            case EFontAlign.efa_top_down:
            {
                // Mesh columns start at x 0 and step down by the scaled glyphGoHeight for each
                // glyph.
                float xoffs = 0;
                float yoffs = 0;
                xoffs *= vecScale.x;

                foreach (GameObject go in sprites)
                {
                    go.transform.localPosition = new Vector3(xoffs, yoffs, 0);
                    go.transform.localScale = vecScale;
                    yoffs -= ((float)glyphGoHeight * vecScale.y);
                }
            }
                break;
        }

        return parent;
    }

    public GameObject CreateNum(long num, bool highlighted = false, float scale=1.0f, EFontAlign align = EFontAlign.efa_center, Shader altShader=null )
    {
        // A negative number produces a leading '-', which needs its own glyphMap entry.
        string str = num.ToString();
        return CreateString( str, scale, align, altShader );
    }
}
