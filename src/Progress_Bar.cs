using UnityEngine;

/// <summary>
/// Attaching it adds no behaviour: Start and Update are both empty.
/// </summary>
public class Progress_Bar : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
