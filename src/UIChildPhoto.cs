using System;
using UnityEngine;

public class UIChildPhoto : MonoBehaviour
{
    public string Sex;
    public string Url;

    private Material mMaterial;

    void Start () 
    {
        Initial();

        QueryChildPhoto();
	}

    void OnDestroy()
    {
        Destroy(mMaterial);
    }

    protected virtual void Initial()
    {
        // Only "F" picks the girl texture. Any other value, including empty, picks the boy one, as
        // SexPhoto does.
        if(Sex == "F") 
        {
            GetComponentInChildren<UIGirlChildPhoto>().gameObject.GetComponent<UITexture>().enabled = true;
            GetComponentInChildren<UIBoyChildPhoto>().gameObject.GetComponent<UITexture>().enabled = false;
        }
        else
        {
            GetComponentInChildren<UIGirlChildPhoto>().gameObject.GetComponent<UITexture>().enabled = false;
            GetComponentInChildren<UIBoyChildPhoto>().gameObject.GetComponent<UITexture>().enabled = true;
        }
    }

    UITexture SexPhoto()
    {
        if(Sex == "F") 
        {
            return GetComponentInChildren<UIGirlChildPhoto>().gameObject.GetComponent<UITexture>();
        }

        return GetComponentInChildren<UIBoyChildPhoto>().gameObject.GetComponent<UITexture>();
    }

    void OnChildPhotoLoadedSuccess(Texture2D image)
    {
		// A destroyed component compares equal to null in Unity, so a late download is dropped.
		if(this == null)
		{
			return;
		}
		
        var won = SexPhoto();
		if(won == null)
		{
			return;
		}
		
        // Each loaded image gets a new material, freed with the one before it or at destroy. Only
        // _MainTex changes, and the existing _AlphaTex mask is kept.
        Material mat = new Material(Shader.Find("Custom/Custom - MaskClipShader (AlphaClip)"));
        mat.SetTexture("_MainTex", image);
        mat.SetTexture("_AlphaTex", won.material.GetTexture("_AlphaTex"));

        won.material = mat;
        Destroy(mMaterial);
        mMaterial = mat;
    }

    void QueryChildPhoto()
    {
        if(Url.StartsWith("http://"))
        {
            var loader = IWwwLoaderBase<WwwTextureLoader, Texture2D>.Create();
            loader.Setup.BaseUrl = Url;
            loader.Setup.IsUsedMemoryCache = true;
            loader.OnLoadedFinish += OnChildPhotoLoadedSuccess;
            loader.Load();
        }
    }
}
