/*
 * Builds nine cells from a prefab under this transform and fills them with one of three pages of
 * item sprites and labels. Start must run first, because the page methods index the lists it
 * fills.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour {
	
	[SerializeField]	
	private RectTransform prefab;
	
	/// <summary>
	/// Start fills these lists with each cell's Image and Text, nine of each.
	/// </summary>
	List<Image> yorozu_image = new List<Image>();
	List<Text> yorozu_text = new List<Text>();

	// Use this for initialization
	void Start () {

		// i runs from 1 to 9, giving nine cells, and the index itself isn't used.
		for (int i = 1; i < 10; i++) {
			var cell = Instantiate(prefab);
			cell.SetParent(transform, false);
			yorozu_image.Add(cell.GetComponent<Image>());
			yorozu_text.Add(cell.gameObject.GetComponentInChildren<Text>());
		}
	}

	public void yorozu_instance1(){

		for (var i = 0; i < 9; i++) {

			yorozu_image[i].sprite = Resources.Load<Sprite>("item/"+(i+1));
			yorozu_text[i].text = "item:"+i;
		}
	}

	public void yorozu_instance2(){
		
		// This page covers items 18 to 26. Cell 0 gets sprite item/19 and text item:18, since each
		// sprite name is one above its label.
		for (var i = 18; i < 27; i++) {

			yorozu_image[i-18].sprite = Resources.Load<Sprite>("item/"+(i+1));
			yorozu_text[i-18].text = "item:"+i;
		}
	}
	
	public void yorozu_instance3(){
		
		for (var i = 9; i < 18; i++) {

			yorozu_image[i-9].sprite = Resources.Load<Sprite>("item/"+(i+1));
			yorozu_text[i-9].text = "item:"+i;
		}
	}
}
