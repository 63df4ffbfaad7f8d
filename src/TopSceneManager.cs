/*
 * Counts down once per second and, on reaching zero, activates the assigned web view object and
 * stops the repeating call.
 */
using UnityEngine;
using UnityEngine.UI;
public class TopSceneManager : MonoBehaviour
{
	private int countDown = 10;
	public GameObject webview;
	public Text countDownText;

	void Start()
	{
		InvokeRepeating("Show", 1.0f, 1.0f);	
	}


	void Show()
	{
		// The decrement comes first, so the first tick shows 9 and the tenth shows 0.
		countDown--;
		countDownText.text = "Show web view in " + countDown + "s";
		if (countDown == 0) {
			webview.SetActive(true);
			CancelInvoke();
		}
	}
}
