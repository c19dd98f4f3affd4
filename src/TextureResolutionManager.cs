using UnityEngine;

/*
 * This scrit specifies what textures to reload when switching resolution
 * 
 */
[System.Serializable]
public class TextureResolutionManager : MonoBehaviour {

	public string hires_texture;
	
	public virtual void Start () 
	{	
		// Screens wider than 480 pixels swap in the texture loaded from Resources by this name.
		if(Screen.width > 480)
			renderer.material.mainTexture = Resources.Load(hires_texture) as Texture;
			
	}
}
