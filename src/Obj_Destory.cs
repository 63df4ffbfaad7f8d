/*
 * Destroys the GameObject this component sits on when Gameobj_Destory runs.
 */
using UnityEngine;

public class Obj_Destory : MonoBehaviour
{
    void Gameobj_Destory()
    {
        Destroy(this.gameObject);
    }
}
