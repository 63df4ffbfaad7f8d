/*
 * Builds tables of door-slide animation settings: door_add fills one with from/to positions, a
 * one-second ease and handler names, and UpdateHandler moves this object's RectTransform to x =
 * value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Animationheader : MonoBehaviour {
	public static Hashtable open_right_door = new Hashtable();
	public static Hashtable open_left_door = new Hashtable();
	public static Hashtable close_right_door = new Hashtable();
	public static Hashtable close_left_door = new Hashtable();

	void Start() {

	}

	/// <summary>
	/// Hashtable.Add throws on a key that already exists, so each table can be filled only once.
	/// </summary>
	public void door_add(Hashtable table, float fval, float tval) {
		table.Add("from", fval);
		table.Add("to", tval);
		table.Add("time", 1);
		table.Add("easeType", "easeInOutExpo");
		table.Add("onupdate", "UpdateHandler");
		table.Add("onstart", "StartHandler");
		table.Add("oncomplete", "CompleteHandler");
	}

	public void UpdateHandler(float value) {
		gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(value, 0f, 0f);
	}
}
