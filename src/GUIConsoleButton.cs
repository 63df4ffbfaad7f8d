/*
 * Draws a fixed IMGUI button, labelled for example "Console:True", that toggles the console; Awake
 * falls back to a GUIConsole on the same object when none is assigned.
 */
using UnityEngine;

public class GUIConsoleButton : MonoBehaviour {

	public GUIConsole console;

	[SerializeField]
	private Rect _buttonRect = new Rect(0, 0, 100, 100);
	
	void Awake(){

		if(console == null){
			console = this.GetComponent<GUIConsole>();
		}
	}

	void OnGUI()
	{
		if(console != null){

			string label = string.Format("Console:{0}",console.isShow);

			if (GUI.Button(_buttonRect, label))
			{
				if(console.isShow){
					console.Hide();
				}else{
					console.Show();
				}
			}
		}
	}


}
