/*
 * Draws a test box with Yes and No buttons through the immediate-mode GUI on every OnGUI call;
 * either button vibrates the device and logs its label.
 */
using UnityEngine;

public class Dialog : MonoBehaviour {

	
	//-------------------------------------
	
	// Use this for initialization
	void Start ()
	{
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		
	}
	
	//-------------------------------------
	
	void OnGUI(){
		
		GUI.Box (new Rect (50, 50, 150, 150), "this is Dialog");
		if(GUI.Button(new Rect(75, 80, 100, 50), "Yes")) {
			
			Handheld.Vibrate();
			Debug.Log("Yes");
			
		}
		if(GUI.Button(new Rect(75, 140, 100, 50), "No")) {
			
			Handheld.Vibrate();
			Debug.Log("No");
			
		}
	}
}
