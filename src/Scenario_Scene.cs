using UnityEngine;

public class Scenario_Scene : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Expects Scene_Cash.scenario_scene to have been set before this scene starts; this class
        // never sets it.
        Instantiate(Scene_Cash.scenario_scene);
        StartCoroutine(Const.DeleteLoadingPanel());
    }
	
	// Update is called once per frame
	void Update () {

	}
}
