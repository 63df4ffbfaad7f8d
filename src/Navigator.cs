/*
 * Loads a scene by its build index, for wiring to UI events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Navigator : MonoBehaviour
{
	public void NavigateTo(int level)
	{
		SceneManager.LoadScene(level);
	}


}
