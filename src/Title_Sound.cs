using UnityEngine;
using Common;
/// <summary>
/// Starts title music on scene start.
/// </summary>
public class Title_Sound : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// BGM index 0 is the title track.
		DefaultSoundManager.Instance.PlayBGM(0);
	}

	
	// Update is called once per frame
	void Update () {

	}
}
