using UnityEngine;

public class Scenario_Scene : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Scene_Cash loads scenario_scene when the title starts.
        Instantiate(Scene_Cash.scenario_scene);
        StartCoroutine(Const.DeleteLoadingPanel());
    }
	
	// Update is called once per frame
	void Update () {

	}
}
