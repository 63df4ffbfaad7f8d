/*
 * Restores WebAPI.trans_bool from PlayerPrefs at start ("0" when unset). When the logo finishes,
 * it hides the logo, spawns the DefaultSoundManager prefab and starts BGM 0 unless the tutorial
 * flag is set.
 */
using UnityEngine;
using bakumatsu.api;

public class IncRogo : MonoBehaviour {
	[SerializeField]
	private GameObject incRogoObject;
	private bool start_switch = true;
	private UserDB user = new UserDB();

    void Start()
    {
        WebAPI.trans_bool = PlayerPrefs.GetString ("trans_bool","0");

    }

	public UserData getUserData()
	{
		return user.getUser ();
	}

	public void incrogo_end(){
        BakumatsuManager.rogo_bool = false;
        incRogoObject.SetActive(false);
        Instantiate (Resources.Load ("Prefab/DefaultSoundManager"));
        if (!getUserData().tutorialFlag){
            DefaultSoundManager.Instance.PlayBGM(0);
		}

	}
}
