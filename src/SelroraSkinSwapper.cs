using UnityEngine;

public class SelroraSkinSwapper : MonoBehaviour {
	[System.Serializable]
	public enum Skin{
	Selrora,Ash,Wolfman,V,Santa,Elf,Bronco,Hawk,Darby,Bunny};
	public Skin skin;
	
	public Texture2D wolfmanVtexture;
	public Texture2D xmasTexture;
	public Texture2D footballTexture;
	public Texture2D easterPaddysTexture;

	void Start () {
	
	}
	
	/// <summary>
	/// Selrora keeps the material as it is. Other skins choose a texture, and some also shift the U
	/// offset by 0.5 to use the right half of that texture.
	/// </summary>
	internal void UpdateSkin(){
		// The offset is reset first, so a skin without one shows the left half. No texture is
		// reset: going back to Selrora after another skin keeps the earlier texture.
		Player_Selrora.Instance.mat.SetTextureOffset("_MainTex", Vector2.zero);
		if(skin == Skin.Selrora){}
		else if(skin == Skin.Ash){
			Player_Selrora.Instance.mat.SetTextureOffset("_MainTex", new Vector2(0.5f,0));
		}else if(skin == Skin.Wolfman){
			Player_Selrora.Instance.mat.SetTexture("_MainTex", wolfmanVtexture);
		}else if(skin == Skin.V){
			Player_Selrora.Instance.mat.SetTexture("_MainTex", wolfmanVtexture);
			Player_Selrora.Instance.mat.SetTextureOffset("_MainTex", new Vector2(0.5f,0));
		}else if(skin == Skin.Santa){
			Player_Selrora.Instance.mat.SetTexture("_MainTex", xmasTexture);
			Player_Selrora.Instance.mat.SetTextureOffset("_MainTex", new Vector2(0.5f,0));
		}else if(skin == Skin.Elf){
			Player_Selrora.Instance.mat.SetTexture("_MainTex", xmasTexture);
		}else if(skin == Skin.Bunny){
			Player_Selrora.Instance.mat.SetTexture("_MainTex", easterPaddysTexture);
		}else if(skin == Skin.Darby){
			Player_Selrora.Instance.mat.SetTexture("_MainTex", easterPaddysTexture);
			Player_Selrora.Instance.mat.SetTextureOffset("_MainTex", new Vector2(0.5f,0));
		}else if(skin == Skin.Bronco){
			Player_Selrora.Instance.mat.SetTexture("_MainTex", footballTexture);
			Player_Selrora.Instance.mat.SetTextureOffset("_MainTex", new Vector2(0.5f,0));
		}else if(skin == Skin.Hawk){
			Player_Selrora.Instance.mat.SetTexture("_MainTex", footballTexture);
		}
			
	}
}
