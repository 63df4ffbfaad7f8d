/*
 * Shows one randomly chosen loading picture with three dot overlays that start hidden and appear
 * when AddDot1 to AddDot3 are called; Image_Change repeats the pick and hides the dots again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading_Image : MonoBehaviour
{

    [SerializeField] private Animator loadingAnim;
    [SerializeField] private GameObject ParentObj;
    [SerializeField] private GameObject Dot1Obj;
    [SerializeField] private GameObject Dot2Obj;
    [SerializeField] private GameObject Dot3Obj;

    private string playAnimName = string.Empty;

    void Start()
    {
        Dot1Obj.SetActive(false);
        Dot2Obj.SetActive(false);
        Dot3Obj.SetActive(false);

        // Random.Range with int bounds excludes the maximum, so sets 1 to 9 are picked; for 4 the
        // parent loads "Sprite/Loading/4-1" and the dots load "4-2" to "4-4".
        string image_name = Random.Range(1, 10).ToString();

        // Resources.Load returns null when a sprite is missing, which leaves that Image with no
        // sprite.
        ParentObj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Loading/" + image_name + "-1");
        Dot1Obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Loading/" + image_name + "-2");
        Dot2Obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Loading/" + image_name + "-3");
        Dot3Obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Loading/" + image_name + "-4");


    }

    public void Image_Change()
    {
        // The dots are hidden first so a new picture never shows with the previous set's progress.
        Dot1Obj.SetActive(false);
        Dot2Obj.SetActive(false);
        Dot3Obj.SetActive(false);

        string image_name = Random.Range(1, 10).ToString();

        ParentObj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Loading/" + image_name + "-1");
        Dot1Obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Loading/" + image_name + "-2");
        Dot2Obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Loading/" + image_name + "-3");
        Dot3Obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/Loading/" + image_name + "-4");
    }

    public void AddDot1() { Dot1Obj.SetActive(true); }
    public void AddDot2() { Dot2Obj.SetActive(true); }
    public void AddDot3() { Dot3Obj.SetActive(true); }

}
