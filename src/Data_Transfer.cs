/*
 * Button handlers for the data transfer dialogs on the title canvas. Each handler plays the tap
 * effect, then returns unless the shared Button_Manager.button_switch flag is true, and sets that
 * flag to false so further taps are ignored until other code sets it back. Transfer reads the
 * entered code from the Trance_Text label into the static trans_send_cord and starts WebAPI's
 * trans_cordsend coroutine by name. Cancel starts trans_cancel and stores 0 under the trans_bool
 * PlayerPrefs key, and OK hides the transfer and completion dialogs.
 */
using UnityEngine;
using UnityEngine.UI;
using bakumatsu.api;

public class Data_Transfer : MonoBehaviour
{

    //-------------------------------
    //変数宣言
    //転送元端末コード入力取得
    private string trans_cord;
    //データ転送元で入力した転送コードを転送先へ送る
    public static string trans_send_cord = null;
    //転送Dialog変数
    public static GameObject cord_dia;
    //転送キャンセルDialog変数
    public static GameObject cancel_dia;
    //データ転送完了Dialog変数
    public static GameObject success_dia;
    //データ転送本当によろしいですか？Dialog変数
    public static GameObject check_dia;
    //UserDBクラスを取得
    private UserDB user = new UserDB();
    //-------------------------------


    public UserData getUserData()
    {
        return user.getUser();
    }


    /// <summary>
    /// 20150623-21 引き継ぎ処理を全部指定に変更
    /// </summary>
    public void Transfer_On_Click()
    {
        BakumatsuManager.Instance.Tap_effect();
        if (!Button_Manager.button_switch)
        {
            return;
        }
        Button_Manager.button_switch = false;
        //入力フォームに入力した文字を抽出(初WebView版作成にて使用するかもしれない。)
        trans_send_cord = GameObject.Find("Trance_Text").GetComponent<Text>().text;
        Debug.Log(trans_send_cord);

        //新規転送コードの送信及び転送コードの更新
        WebAPI.Instance.StartCoroutine("trans_cordsend");
    }

    /// <summary>
    /// 20150623-21 引き継ぎ処理を全部指定に変更
    /// </summary>
    public void Issue_On_Click()
    {
        BakumatsuManager.Instance.Tap_effect();
        if (!Button_Manager.button_switch)
        {
            return;
        }
        Button_Manager.button_switch = false;
        Destroy(check_dia);

    }

    /// <summary>
    /// 20150623-21 引き継ぎ処理を全部指定に変更
    /// </summary>
    public void Cancel_On_Click()
    {
        BakumatsuManager.Instance.Tap_effect();
        if (!Button_Manager.button_switch)
        {
            return;
        }
        Button_Manager.button_switch = false;
        //取り消しのため、今自分が作った転送コードをサーバーから削除
        WebAPI.Instance.StartCoroutine("trans_cancel");

        //一時転送コードの保存データを削除するために0
        PlayerPrefs.SetString("trans_bool", "0");//転送コードボタン押した回数
        // Save writes PlayerPrefs to storage now instead of waiting for the app to quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 20150623-21 引き継ぎ処理を全部指定に変更
    /// </summary>
    public void OK_On_Click()
    {
        BakumatsuManager.Instance.Tap_effect();
        if (!Button_Manager.button_switch)
        {
            return;
        }
        Button_Manager.button_switch = false;
        //トランスファー画面を消す
        GameObject titleContext = GameObject.Find("TitleContext").gameObject;
        // TransferDialog is reached through its parent by path because GameObject.Find skips
        // inactive objects; CompleteDialog, found directly, must be active, or Find returns null
        // and the access throws.
        GameObject transferDialog = titleContext.transform.FindChild("TitleCanvas/TransferDialog").gameObject;
        transferDialog.SetActive(false);

        GameObject completeDialog = GameObject.Find("TitleCanvas/CompleteDialog").gameObject;
        completeDialog.SetActive(false);
    }

    //Update is called once per frame
    void Update()
    {

    }
}
