/*
 * Resizes background objects once at Start to the sizeDelta of a canvas found by name, choosing
 * targets by which named objects exist. Each name check runs its block on its own, so several can
 * apply in one scene.
 */
using UnityEngine;

public class RectTransrform : MonoBehaviour {

	void Start(){
		if(GameObject.Find("Outing_BG"))
		{
			var canvas_size = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
			var fBG = GameObject.Find("Outing_BG");
			var BG = GameObject.Find("BG");
			fBG.GetComponent<RectTransform>().sizeDelta = canvas_size;
			BG.GetComponent<RectTransform>().sizeDelta = canvas_size;
		}

        //追加
		if (GameObject.Find("main"))
		{
			var canvas_size = GameObject.Find("TitleCanvas").GetComponent<RectTransform>().sizeDelta;
			var fBG = GameObject.Find("main");
			fBG.GetComponent<RectTransform>().sizeDelta = canvas_size;
		}
		if(GameObject.Find("Histoty") ) 
		{
			Vector2 canvas_size = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
			Vector2 BG_size  = GameObject.Find("BG").GetComponent<SpriteRenderer>().bounds.size;
			Vector2 BG2_size  = GameObject.Find("BG2").GetComponent<SpriteRenderer>().bounds.size;

            BG_size = canvas_size;
            BG2_size = canvas_size;
		}
        //追加
		if (GameObject.Find("TitleBackGround"))
		{
			// TitleBackGround takes the Canvas size only when neither Histoty nor TitleCanvas
			// exists.
			if (!GameObject.Find("Histoty") && !GameObject.Find("TitleCanvas")){
				var canvas_size = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;
				var fBG = GameObject.Find("TitleBackGround");
				fBG.GetComponent<RectTransform>().sizeDelta = canvas_size;
			}
		}
	}

	void Update () {
		
	}
}
