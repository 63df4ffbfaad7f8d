/*
 * Removes its own game object on the fourth call to TapDestroy.
 */
using UnityEngine;

public class Tap_Destroy : MonoBehaviour {

	int tap_count = 0;

	public void TapDestroy () {
		tap_count++;
		if(tap_count > 3){
			Destroy(gameObject);
		}
	}
}
