/*
 * Loops once per fixed update, and whenever button_switch has been cleared, waits button_wait
 * (0.5) seconds and sets it true again.
 */
using System.Collections;
using UnityEngine;

public class Button_Manager : MonoBehaviour {
	public static bool select_bool;
	public static bool button_switch = true;

	private float button_wait = 0.5f;

	IEnumerator Start() {
		while (true) {
			yield return new WaitForFixedUpdate();
			if (!button_switch) {
				yield return new WaitForSeconds(button_wait);
				button_switch = true;
			}
		}
	}

	void Update() {
	}
}
