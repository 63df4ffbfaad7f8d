/*
 * Close-button handler: after the tap effect and the shared Button_Manager.button_switch gate, it
 * destroys the button's grandparent object.
 */
using UnityEngine;

public class Destroy_Parent : MonoBehaviour {

	GameObject _parent;
	GameObject _parent2;



	/// <summary>20150701 scaling
	/// 閉じるボタン押した時
	/// </summary>
	public void OnerrClicked() {
		if (Application.loadedLevelName == "ScenarioPart") {
			GameObject canvasAdvUI = GameObject.Find ("Canvas-AdvUI").gameObject;
		
			BakumatsuManager.Instance.Tap_effectScenario (canvasAdvUI);
		} else {
			BakumatsuManager.Instance.Tap_effect ();
		}
		if(!Button_Manager.button_switch) {
			return;
		}
		Button_Manager.button_switch = false;

		// The button needs two ancestors; the one two levels up is removed together with all its
		// children.
		_parent = transform.parent.gameObject;
		_parent2 = _parent.transform.parent.gameObject;
		Debug.Log (_parent2);
		Destroy (_parent2);
	}
}
