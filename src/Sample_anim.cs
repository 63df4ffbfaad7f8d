using UnityEngine;

/// <summary>
/// Has no behavior.
/// </summary>
public class Sample_anim : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
