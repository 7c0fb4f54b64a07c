/*
 * Holds the textures and HUD state for the game screen. Start finds the GameManager, the
 * Player-tagged object's PlayerController and its WeaponController, and this object's
 * ScreenOverlay. OnGUI applies the custom skin only when one is assigned.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class GameUI : MonoBehaviour {
	public  GUISkin skin;
	public Texture2D Logo;
	public Texture2D accomplishedImage,failedImage;
	public Texture2D bodyTexture,damageTexture;
	public Texture2D ringsTexture;
	public Texture2D fireButtonTexture,fireButtonHoverTexture;
	public Texture2D switchButtonTexture,switchButtonWeaponTexture,switchButtonManouverTexture,switchButtonThrottleTexture;
	public Texture2D dogFightIcon,dogFightRings;
	public Texture2D counterIcon,flaresIcon;
	public Texture2D thumbLeft, thumbRight;
	public int Mode=0;
	/// <summary>
	/// GameManager.Update sets this to realtimeSinceStartup when it copies a mission end into
	/// status.
	/// </summary>
	public float statusChangedAt=0;
	public string status=string.Empty;
	private GameManager game;	
	private PlayerController play;
	ScreenOverlay overlay;
	WeaponController weapon;
	
	// Use this for initialization
	void Start () {
		game=(GameManager)FindObjectOfType(typeof(GameManager));
		play=GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		weapon=play.GetComponent<WeaponController>();
		overlay=GetComponent<ScreenOverlay>();
	}
	
	public void OnGUI(){
		if (skin){
			GUI.skin=skin;
		}
		}
}
