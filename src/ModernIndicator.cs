/*
 * While Show is set in cockpit mode, draws a green HUD: crosshair, enemy markers, a roll-tilted
 * horizon and pitch ladder, and speed.
 */
using UnityEngine;

public class ModernIndicator : Indicator {
	public Texture2D HlineTexture;
	public Texture2D HlineStepTexture;
	
	void OnGUI(){
		if (Show){
			GUI.color=Color.green;
			switch (Mode){
				case NavMode.Third:{
					break;}
				case NavMode.Cockpit:{
					if (Crosshair_in){
						GUI.DrawTexture(new Rect(Screen.width/2-Crosshair_in.width/2+CrosshairOffset.x,
						Screen.height/2-Crosshair_in.height/2+CrosshairOffset.y,Crosshair_in.width,Crosshair_in.height), Crosshair_in);
					}
					DrawNavEnemy();
					Matrix4x4 OldMatrix=GUI.matrix;
					// Tilts the next draws by the roll angle around screen centre; the saved
					// matrix is restored afterwards so the speed label stays upright.
					GUIUtility.RotateAroundPivot( gameObject.transform.rotation.eulerAngles.z, new Vector2(Screen.width/2,Screen.height/2));
					
					if (HlineTexture){
						GUI.DrawTexture(new Rect(Screen.width/2-HlineTexture.width/2,Screen.height/2-HlineTexture.height/2,
						HlineTexture.width,HlineTexture.height),HlineTexture);
					}
					if (HlineStepTexture){
						// The ladder's v offset scrolls with altitude, for example 5 at y=500, and
						// a height of 5 repeats the texture five times over the 400-pixel strip.
						GUI.DrawTextureWithTexCoords(new Rect(Screen.width/2-HlineStepTexture.width/2,Screen.height/2-200,
						HlineStepTexture.width,400),HlineStepTexture,new Rect(1,gameObject.transform.position.y*0.01f,1,5));
					}
					GUI.matrix=OldMatrix;
					GUI.skin.label.alignment=TextAnchor.UpperLeft;
					GUI.Label(new Rect(Screen.width/2-170,Screen.height/2-150,400,30),flight.gameObject.GetComponent<Rigidbody>().velocity.magnitude.ToString());
					break;}
				case NavMode.None:{
					break;}
			
			}
		}
	}
	
}
