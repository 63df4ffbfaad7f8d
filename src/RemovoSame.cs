/*
 * Keeps one copy: any instance other than Instance destroys its whole GameObject at Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RemovoSame : SingletonMonoBehaviour<RemovoSame>
{
    public void Start ()
    {
		if (this != RemovoSame.Instance)
		{
	        Destroy(this.gameObject);
	        return;
		}
    }
}
