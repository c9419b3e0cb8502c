// Stand-in for NGUI's UITexture: written from its callers in src/; it keeps its texture on its
// material, nothing is drawn.
using UnityEngine;

/// <summary>
/// An element showing a whole texture through its material.
/// </summary>
public class UITexture : UIWidget
{
    private Material mMaterial;

    /// <summary>
    /// The material drawn with; one is made the first time it is needed when none was set.
    /// </summary>
    public Material material
    {
        get
        {
            if (mMaterial == null)
            {
                mMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
            }
            return mMaterial;
        }
        set
        {
            mMaterial = value;
        }
    }

    /// <summary>
    /// The texture shown: the material's main texture.
    /// </summary>
    public Texture mainTexture
    {
        get
        {
            return mMaterial != null ? mMaterial.mainTexture : null;
        }
        set
        {
            material.mainTexture = value;
        }
    }
}
