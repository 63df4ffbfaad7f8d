/*
 * Keeps one persistent transition object that changes scenes through coroutines and reports
 * progress in static flags that other code reads. LoadLevel and LoadTitle only start TransScene or
 * FadeScene; FadeScene shows a loading prefab, passes through an "Empty" scene, loads the target,
 * then clears isFading and later raises news_bool.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using bakumatsu.api;

public class FadeManager : SingletonMonoBehaviour<FadeManager>{

	private UserDB user = new UserDB();
	public static bool isFading = false;
	public static GameObject loading;
	public static bool news_bool = false;

    private AsyncOperation async;

	public UserData getUserData()
	{
		return user.getUser ();
	}

	void Awake(){
		Application.targetFrameRate = 60;
	}

    public void Start()
	{
		// A later copy made by a scene reload destroys itself, so only the first instance is kept
		// by DontDestroyOnLoad.
		if (this != FadeManager.Instance) {
			Destroy(this.gameObject);
			return;
		} 
		DontDestroyOnLoad(this.gameObject);
	}

	void Update(){
		// After a scene load the previous main camera is gone, so a Canvas2 canvas is rebound to
		// the new Camera.main on any frame it has none.
		if (this.gameObject.name == "Canvas2"&&this.gameObject.GetComponent<Canvas>().worldCamera == null)
			this.gameObject.GetComponent<Canvas>().worldCamera = Camera.main;
	}

	public void OnGUI() {		
		if (!isFading) return;


	}

	public void LoadLevel(string scene, float interval){

		StartCoroutine(TransScene(scene, interval));
	}

	public void LoadTitle(string scene, float interval){

		StartCoroutine(FadeScene(scene, interval));
	}

	public IEnumerator TransScene(string scene, float interval) {
		isFading = true;

        if(getUserData().registFlag)
        {
            DefaultSoundManager.Instance.StopBGM();
        }
		// Waits until isFading is cleared elsewhere; in this file only FadeScene clears it.
		while (isFading)
			yield return new WaitForEndOfFrame();
		
		Debug.Log ("fademana is calling 1");
		Application.LoadLevel (scene);
		Debug.Log ("fademana is calling 2");
		DefaultSoundManager.Instance.StopBGM ();
	}

	public IEnumerator FadeScene(string scene, float interval) {//"Prefab/Lording_BG"

		isFading = true;
		float time = 0;
		loading = Instantiate (Resources.Load<GameObject>("Prefab/Lording_BG"));
        loading.transform.SetParent(GameObject.Find("Canvas2").transform, false);
		Application.LoadLevel ("Empty");

		yield return new WaitForSeconds (3);
		Application.LoadLevel (scene);
		time = 0;

		while(time <= interval) {
			time += Time.deltaTime;
			yield return 0;
		}
		isFading = false;

		yield return new WaitForSeconds (3);
		Destroy (loading);
		yield return new WaitForSeconds (3);
		news_bool = true;

		if (GameObject.Find ("scene_cv"))
			Destroy (GameObject.Find ("scene_cv"));
	}

}
