using UnityEngine;

public class RootObjScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		// Loads the Start scene as soon as this object starts.
		Application.LoadLevel("Start");
	}
	
}
