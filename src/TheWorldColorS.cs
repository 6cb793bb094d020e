/*
 * Reached through TheWorldColorS.Instance, it recolours or swaps materials on objects tagged
 * TheWorld and TheWorldAnim. Start loads the invert and default materials from Resources, so
 * TheWorld and TheWorldExit rely on it having run. TheWorld applies the invert material and
 * TheWorldExit restores the default. For TheWorld-tagged objects only tilemap renderers are
 * switched, while TheWorldAnim objects have both sprite and tilemap renderers switched. SetColor
 * instead tints the colour of both kinds on both tags.
 */
using UnityEngine;


public class TheWorldColorS : Singleton<TheWorldColorS>{

	private Color32 color32;
	private Material invertDefault;
	private Material materialDefault;

	void Start () {
		invertDefault = Resources.Load<Material> ("Material/Invert");
		materialDefault = Resources.Load<Material> ("Material/Default");
	}

    //設定顏色
    public void SetColor(float f){
        // Float values are matched exactly: only 0, 0.2, 0.75 and 1 choose a grey level, where 0.2
        // gives 51, or 0.2×255. Any other value, such as 0.5, falls to white.
        switch (f) {
		case 0f:
			color32 = new Color32 (0, 0, 0, 255);
			break;
		case 0.2f:
			color32 = new Color32 (51, 51, 51, 255);
			break;
		case 0.75f:
			color32 = new Color32 (191, 191, 191, 255);
			break;
		case 1f:
			color32 = new Color32 (255, 255, 255, 255);
			break;
		default:
			color32 = new Color32 (255, 255, 255, 255);
			break;
		}

		// The tag search runs on every call and returns only active objects, so objects spawned
		// later are included and inactive ones are skipped.
		GameObject[] thewold = GameObject.FindGameObjectsWithTag ("TheWorld");

		for (int i = 0; i < thewold.Length; i++) {
			SpriteRenderer Sr = thewold [i].GetComponent<SpriteRenderer> ();
			// Reading .material gives each renderer its own material instance, so the tint changes
			// only that object.
			if(Sr != null) Sr.material.color = color32;

			var Ti = thewold [i].GetComponent<UnityEngine.Tilemaps.TilemapRenderer> ();
			if(Ti != null) Ti.material.color = color32;
		}

		thewold = GameObject.FindGameObjectsWithTag ("TheWorldAnim");

		for (int i = 0; i < thewold.Length; i++) {
			SpriteRenderer Sr = thewold [i].GetComponent<SpriteRenderer> ();
			if(Sr != null) Sr.material.color = color32;

			var Ti = thewold [i].GetComponent<UnityEngine.Tilemaps.TilemapRenderer> ();
			if(Ti != null) Ti.material.color = color32;
		}
	}

	public void TheWorld(){
		GameObject[] thewold = GameObject.FindGameObjectsWithTag ("TheWorld");
		for (int i = 0; i < thewold.Length; i++) {
			var Ti = thewold [i].GetComponent<UnityEngine.Tilemaps.TilemapRenderer> ();
			if(Ti != null) Ti.material = invertDefault;
		}

		thewold = GameObject.FindGameObjectsWithTag ("TheWorldAnim");
		for (int i = 0; i < thewold.Length; i++) {
			SpriteRenderer Sr = thewold [i].GetComponent<SpriteRenderer> ();
			if(Sr != null) Sr.material = invertDefault;

			var Ti = thewold [i].GetComponent<UnityEngine.Tilemaps.TilemapRenderer> ();
			if(Ti != null) Ti.material = invertDefault;
		}
	}

	public void TheWorldExit(){
		GameObject[] thewold = GameObject.FindGameObjectsWithTag ("TheWorld");
		for (int i = 0; i < thewold.Length; i++) {
			var Ti = thewold [i].GetComponent<UnityEngine.Tilemaps.TilemapRenderer> ();
			if(Ti != null) Ti.material = materialDefault;
		}

		thewold = GameObject.FindGameObjectsWithTag ("TheWorldAnim");
		for (int i = 0; i < thewold.Length; i++) {
			SpriteRenderer Sr = thewold [i].GetComponent<SpriteRenderer> ();
			if(Sr != null) Sr.material = materialDefault;

			var Ti = thewold [i].GetComponent<UnityEngine.Tilemaps.TilemapRenderer> ();
			if(Ti != null) Ti.material = materialDefault;
		}
	}
}
