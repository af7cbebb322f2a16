/*
 * Scales the texture to the sprite's x scale, with the height set by the init aspect ratio, and
 * redoes this only when that width changes. For example, 640 wide gives 384 high.
 */
using UnityEngine;

public class UIStretchBaseOnWidth : MonoBehaviour {

	public UITexture texture;
	public UISprite sprite;
	public float screenWidth;
	public Vector2 init = new Vector2(1280, 768);
	
	public void Awake() {
		texture = GetComponent< UITexture >();
		Update();
	}
	
	private void Update() {
		
		if(screenWidth == sprite.transform.localScale.x)
			return;
		screenWidth = sprite.transform.localScale.x;
		float height = screenWidth * init.y / init.x;
		
		texture.transform.localScale = new Vector3(screenWidth, height, 1);		
	}
}
