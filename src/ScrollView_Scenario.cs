using UnityEngine;

/// <summary>
/// Has no behavior.
/// </summary>
public class ScrollView_Scenario : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
