/*
 * Looks up the shop entry for num; every switch case does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

public class TicketCheckByItem : MonoBehaviour {

	public void OnClick(int num) {
		WebAPI.ShopInfo sInfo = WebAPI.shop_list [num];

		switch (num) {
		case 1:
			break;
		case 2:
			break;
		default:
			break;
		}
	}
}
