/*
 * Keeps one audio manager alive across scene loads and plays BGM, sound effects and voices from
 * clip arrays set in the inspector. Awake keeps only the first object tagged SoundManager, then
 * adds one looping BGM source and sixteen sources each for SE and voice. Every frame, Update
 * copies the mute and volume settings in volume onto all sources. While a BGM_Slider is on screen,
 * it also reads the BGM and SE volumes back from the sliders. PlayBGM takes a zero-based index,
 * while PlaySE and PlayVoice take one-based indexes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefaultSoundManager : MonoBehaviour
{
    //---------------------------
    //各objectの定義
    //---------------------------

    //Singletonのインスタンス
    protected static DefaultSoundManager instance;
    //BGM音源をアタッチするGameObject
    private AudioSource BGMsource;
    //各SEの音源、ボイス保存
    private AudioSource[] SEsources = new AudioSource[16];
    /// <summary>
    /// Sixteen SE sources allow at most sixteen effects at once; PlaySE plays nothing while all
    /// sixteen are busy.
    /// </summary>
    private AudioSource[] VoiceSources = new AudioSource[16];

    //BGM格納アレイ
    public AudioClip[] BGM;

    //SE・ボイス格納アレイ
    public AudioClip[] SE;
    public AudioClip[] Voice;

    //ミュート、音量設定
    public SoundVolume volume = new SoundVolume();

    [System.Serializable]
    //ミュート、音量クラス定義
    public class SoundVolume
    {
        public bool Mute;
        public float BGM = 1.0f;
        public float Voice = 1.0f;
        public float SE = 1.0f;

        public void Init()
        {
            BGM = 1.0f;
            Voice = 1.0f;
            SE = 1.0f;
            Mute = false;
        }
    }

    //インスタンス取得
    public static DefaultSoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Looked up lazily on first use; if none exists, an error is logged and null is
                // returned.
                instance = (DefaultSoundManager)FindObjectOfType(typeof(DefaultSoundManager));

                if (instance == null)
                {
                    Debug.LogError("SoundManager Instance Error");
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        //他のシーン遷移での存在検査
        GameObject[] objs = GameObject.FindGameObjectsWithTag("SoundManager");
        // Destroy takes effect at the end of the frame, so a duplicate still runs the rest of
        // Awake and adds its sources before it goes.
        if (objs.Length > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            //このゲームオブジェクトは破壊されないように
            DontDestroyOnLoad(this.gameObject);
        }

        //BGMSE等のAudioSource作成
        BGMsource = gameObject.AddComponent<AudioSource>();
        BGMsource.loop = true;

        for (int i = 0; i < SEsources.Length; i++)
        {
            SEsources[i] = gameObject.AddComponent<AudioSource>();
        }
        for (int i = 0; i < VoiceSources.Length; i++)
        {
            VoiceSources[i] = gameObject.AddComponent<AudioSource>();
        }

    }
    void Start()
    {


    }

    void Update()
    {
        //FindなのでPower低かったら他の方法検索してね
        BGMsource.mute = volume.Mute;
        foreach (AudioSource a in SEsources)
        {
            a.mute = volume.Mute;
        }
        foreach (AudioSource a in VoiceSources)
        {
            a.mute = volume.Mute;
        }
        BGMsource.volume = volume.BGM;
        foreach (AudioSource a in SEsources)
        {
            a.volume = volume.SE;
        }
        foreach (AudioSource a in VoiceSources)
        {
            a.volume = volume.Voice;
        }


        if (GameObject.Find("BGM_Slider") != null)
        {
            // The slider values are copied after the sources were updated above, so a slider
            // change is heard one frame later; SE_Slider is assumed present whenever BGM_Slider
            // is, and voice volume has no slider.
            volume.BGM = GameObject.Find("BGM_Slider").GetComponent<Slider>().value;
            volume.SE = GameObject.Find("SE_Slider").GetComponent<Slider>().value;
        }
    }


    //BGM再生呼び出し
    public void PlayBGM(int index)
    {
        if (0 > index || BGM.Length <= index)
            return;

        // An identical clip returns early even if it was stopped; StopBGM clears the clip so the
        // same index can start again.
        if (BGMsource.clip == BGM[index])
            return;

        BGMsource.Stop();
        BGMsource.clip = null;

        BGMsource.clip = BGM[index];
        BGMsource.Play();
    }
    //BGM停止呼び出し
    public void StopBGM()
    {
        BGMsource.Stop();
        BGMsource.clip = null;
    }

    public bool PlayingBGM()
    {
        if (BGMsource.isPlaying)
            return true;
        return false;
    }
    //SE再生呼び出し
    public void PlaySE(int index)
    {
        // Index 1 plays SE[0], and index 0 or anything past SE.Length is ignored; the first idle
        // source takes the clip.
        if (0 > (index - 1) || SE.Length <= (index - 1))
            return;

        foreach (AudioSource a in SEsources)
        {
            if (!a.isPlaying)
            {
                a.clip = SE[index - 1];
                a.Play();
                return;
            }
        }
    }
    //SE停止呼び出し
    public void StopSE()
    {
        foreach (AudioSource a in SEsources)
        {
            a.Stop();
            a.clip = null;
        }
    }
    //ボイス再生呼び出し
    public void PlayVoice(int index)
    {
        if (0 > (index - 1) || Voice.Length <= (index - 1))
            return;

        // Stopping every voice first frees all sources, so the first one always takes the clip and
        // only one voice plays at a time.
        StopVoice();
        foreach (AudioSource a in VoiceSources)
        {
            if (!a.isPlaying)
            {
                a.clip = Voice[index - 1];
                a.Play();
                return;
            }
        }
    }

    //ボイス停止呼び出し
    public void StopVoice()
    {
        foreach (AudioSource a in VoiceSources)
        {
            a.Stop();
            a.clip = null;
        }
    }

    public bool PlayingVoice()
    {
        foreach (AudioSource a in VoiceSources)
        {
            if (a.isPlaying)
            {
                return true;
            }
        }
        return false;
    }


    void loadSE()
    {
    }

    void loadBGM()
    {
    }
}
