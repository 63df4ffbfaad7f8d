/*
 * Holds the player's family name, first name and mail address in static strings and persists them
 * in PlayerPrefs as Base64 of their UTF-8 bytes; init loads them, and Save writes them back and
 * then reloads.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputManage : MonoBehaviour {

	public InputField family_name;
	public InputField first_name;
	public InputField mailaddress;

    public static string player_family_name;
	public static string player_first_name;
	public static string player_mailaddress;

	public static string player_family_nameKey = "player_family_name";
	public static string player_first_nameKey = "player_first_name";
	public static string player_mailaddressKey = "player_mailaddress";

	void Start () {
		init ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void init(){

		// A missing key returns null, which FromBase64 turns into an empty string, so after init
		// none of the three is null.
		player_family_name = FromBase64 (PlayerPrefs.GetString (player_family_nameKey, null));
		player_first_name = FromBase64 (PlayerPrefs.GetString (player_first_nameKey, null));
		player_mailaddress = FromBase64 (PlayerPrefs.GetString (player_mailaddressKey, null)); 

		Debug.Log (player_family_name);

	}

	public void Save() {

		// Only the first name is taken from the scene; the other two are saved as last loaded.
		player_first_name = GameObject.Find ("InputnameField").GetComponent<InputField>().text;

		PlayerPrefs.SetString (player_family_nameKey, ToBase64 (player_family_name));
		PlayerPrefs.SetString (player_first_nameKey, ToBase64 (player_first_name));
		PlayerPrefs.SetString (player_mailaddressKey, ToBase64 (player_mailaddress));
		PlayerPrefs.Save ();

		init ();
	}

	private static string ToBase64(string s) {

        // For example "abc" is stored as "YWJj"; Encoding.GetBytes rejects null, so init must run
        // before Save.
        return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes (s));
	}

    private static string FromBase64(string s) {

        if (string.IsNullOrEmpty(s)) return string.Empty;
        return System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String (s));
	}

}
