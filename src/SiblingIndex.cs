using UnityEngine;

public class SiblingIndex : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Logs this object's place among its siblings, for checking draw order.
        Debug.Log(transform.GetSiblingIndex());
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
