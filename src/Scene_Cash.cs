using UnityEngine;

/// <summary>
/// A persistent holder of scene prefabs; title_scene and scenario_scene are loaded here.
/// </summary>
public class Scene_Cash : SingletonMonoBehaviour<Scene_Cash> {

    public static GameObject title_scene;
    public static GameObject scenario_scene;
    public static GameObject scenario_select;
    public static GameObject story_map;

    // Use this for initialization
    void Start () {

        // A duplicate from a reloaded scene destroys itself before it can overwrite the static
        // fields.
        if (this != Scene_Cash.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);

        title_scene = Resources.Load<GameObject>("Scene/Title_Scene");
        scenario_scene = Resources.Load<GameObject>("Scene/" + Const.SCENARIO_SCENE_PF);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
