/*
 * Fades up to six scene sprites in or out by alpha, keyed by object name. Each fade coroutine
 * finds the slot whose object name matches, flags it in alpha_bool and writes a lerped alpha into
 * fadeAlpha every frame. Update copies that alpha into the slot's SpriteRenderer and clears the
 * static isFading once no slot is flagged. The three arrays share slot indices, filled by get_obj
 * from fixed scene names, and the overloads taking cb call it once the fade has finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using bakumatsu.api;

public class Fade_Anim : SingletonMonoBehaviour<Fade_Anim> {

    public static bool isFading = false;
    public GameObject[] fade_obj;
    /// <summary>
    /// Per-slot alpha written by the coroutines and applied by Update, at the same indices as
    /// fade_obj.
    /// </summary>
    private float[] fadeAlpha = new float[6];
    /// <summary>
    /// True while a slot is mid-fade; Update only touches flagged slots and keeps isFading set
    /// while any slot is true.
    /// </summary>
    private bool[] alpha_bool = new bool[6];

    private void get_obj() {

        // Writes slots 0 to 5, so the serialized fade_obj array needs at least six elements.
        fade_obj[0] = GameObject.Find("char");
        fade_obj[1] = GameObject.Find("char2");
        fade_obj[2] = GameObject.Find("face");
        fade_obj[3] = GameObject.Find("face2");
        fade_obj[4] = GameObject.Find("BG");
        fade_obj[5] = GameObject.Find("BG2");

    }

    public void Start()
    {
        if (this != Fade_Anim.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        get_obj();
    }

    void Update(){

        // The object survives scene loads, so any slot left null is refilled by searching the new
        // scene; get_obj reruns once for each null slot found.
        for (int i = 0;i < fade_obj.Length;i++)
        {
            if(fade_obj[i] == null)
            {
                get_obj();
            }
        }

        // Without the first slot, no alpha is applied this frame and isFading is left as it is.
        if (fade_obj[0] == null) return;

        for(int i = 0;i < fade_obj.Length;i++)
        {
            if(alpha_bool[i] == true)
            {
                // This also sets RGB to white, so any tint on the sprite is replaced while it
                // fades.
                fade_obj[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, fadeAlpha[i]);
            }
        }

        for (int i = 0; i < alpha_bool.Length; i++)
        {
            if (alpha_bool[i] == true) return;
        }

        isFading = false;
    }


    public void Fade_Anim_IN(float interval, string gameobject)
    {
        StartCoroutine(Fade_IN(interval, gameobject));
    }

    public void Fade_Anim_IN(float interval, string gameobject, System.Action cb)
    {
        StartCoroutine(Fade_IN(interval, gameobject, cb));
    }

    public void Fade_Anim_OUT(float interval, string gameobject)
    {
        StartCoroutine(Fade_OUT(interval, gameobject));
    }

    public void Fade_Anim_OUT(float interval, string gameobject, System.Action cb)
    {
        StartCoroutine(Fade_OUT(interval, gameobject, cb));
    }

    IEnumerator Fade_OUT(float interval, string gameobject)
    {
        isFading = true;
        float time = 0;
        // In all four fade routines, if no slot name matches, fadeIndex stays 5, so the alpha and
        // the final color write go to the BG2 slot; when several slots match, the last one wins.
        int fadeIndex = 5;

        for (int i = 0; i < fade_obj.Length; i++)
        {
            if (fade_obj[i] != null && gameobject == fade_obj[i].name)
            {
                fadeAlpha[i] = 1;
                alpha_bool[i] = true;
                fadeIndex = i;
            }

        }

        while (time <= interval)
        {
            // With interval 2, after 0.5 s the alpha is Lerp(1, 0, 0.25) = 0.75.
            fadeAlpha[fadeIndex] = Mathf.Lerp(1, 0, time / interval);

            time += Time.deltaTime;
            yield return 0;
        }

        // The loop exits on the first frame past interval, so its last lerped alpha can sit
        // slightly above 0; this write sets the exact end value before the slot is released.
        fade_obj[fadeIndex].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        alpha_bool[fadeIndex] = false;
    }

    IEnumerator Fade_OUT(float interval, string gameobject, System.Action cb)
    {
        isFading = true;
        float time = 0;
        int fadeIndex = 5;

        for (int i = 0; i < fade_obj.Length; i++)
        {
            if (fade_obj[i] != null && gameobject == fade_obj[i].name)
            {
                fadeAlpha[i] = 1;
                alpha_bool[i] = true;
                fadeIndex = i;
            }

        }

        while (time <= interval)
        {
            fadeAlpha[fadeIndex] = Mathf.Lerp(1, 0, time / interval);

            time += Time.deltaTime;
            yield return 0;
        }

        fade_obj[fadeIndex].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        alpha_bool[fadeIndex] = false;
        cb();
    }

    IEnumerator Fade_IN(float interval, string gameobject)
    {
        isFading = true;
        float time = 0;
        int fadeIndex = 5;

        for (int i = 0; i < fade_obj.Length; i++)
        {
            if (fade_obj[i] != null && gameobject == fade_obj[i].name)
            {
                fadeAlpha[i] = 0;
                alpha_bool[i] = true;
                fadeIndex = i;
            }

        }

        while (time <= interval)
        {
            fadeAlpha[fadeIndex] = Mathf.Lerp(0, 1, time / interval);

            time += Time.deltaTime;
            yield return 0;
        }

        fade_obj[fadeIndex].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        alpha_bool[fadeIndex] = false;
    }

    IEnumerator Fade_IN(float interval, string gameobject, System.Action cb)
    {
        isFading = true;
        float time = 0;
        int fadeIndex = 5;

        for (int i = 0; i < fade_obj.Length; i++)
        {
            if (fade_obj[i] != null && gameobject == fade_obj[i].name)
            {
                fadeAlpha[i] = 0;
                alpha_bool[i] = true;
                fadeIndex = i;
            }

        }

        while (time <= interval)
        {
            fadeAlpha[fadeIndex] = Mathf.Lerp(0, 1, time / interval);

            time += Time.deltaTime;
            yield return 0;
        }

        fade_obj[fadeIndex].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        alpha_bool[fadeIndex] = false;
        cb();
    }

}
