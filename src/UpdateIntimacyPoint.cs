/*
 * Each write replaces the whole file with one id,value line per row and no header. The save method
 * builds its rows from a JSON intimacy object alone. The load method turns the file's rows into
 * form fields after the user ID and session key. Both InitData coroutines read every row, zero all
 * or one value, fall back to WebAPI.char_list when no file exists, and then set finishInit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// キャラクターごとの親密度をローカルのCSVファイルで管理する。
/// intimacy.csv (persistentDataPath) の1行が「キャストID,親密度」。
/// </summary>
public class UpdateIntimacyPoint {

	//CSV作成完了フラグ
	public bool finishInit = false;

	private string CsvPath () {
		return Path.Combine (Application.persistentDataPath, "intimacy.csv");
	}

	/// <summary>
	/// 引き継ぎ結果のintimacyオブジェクトをCSVに保存する
	/// </summary>
	public void CharacterPointParamToSave (JSONObject json) {
		JSONObject intimacy = json ["intimacy"];
		if (intimacy == null) {
			return;
		}
		List<string[]> rows = new List<string[]> ();
		for (int i = 0; i < intimacy.Count; i++) {
			JSONObject point = intimacy.list [i];
			// Keys become IDs in JSON order. A string value is stored as its text and any other as
			// its JSON text, so both 12 and "12" are stored as 12.
			rows.Add (new string[] { intimacy.keys [i], point.type == JSONObject.Type.STRING ? point.str : point.ToString () });
		}
		WriteCsv (rows);
	}

	/// <summary>
	/// CSVの親密度を引き継ぎ用のフォームに詰める
	/// </summary>
	public WWWForm CharacterPointLoadToParam (WWWForm form) {
		form.AddField ("userID", WebAPI.Instance.UserID);
		form.AddField ("key", WebAPI.Session);
		// With no file, only userID and key are sent. A row 3,40 becomes the field intimacy[3]
		// with the value 40.
		foreach (string[] row in ReadCsv () ?? new List<string[]> ()) {
			form.AddField ("intimacy[" + row [0] + "]", row [1]);
		}
		return form;
	}

	/// <summary>
	/// 全キャラクターの親密度を0にしてCSVを作り直す
	/// </summary>
	public IEnumerator InitData () {
		List<string[]> rows = ReadCsv () ?? CharacterRows ();
		foreach (string[] row in rows) {
			row [1] = "0";
		}
		WriteCsv (rows);
		finishInit = true;
		yield break;
	}

	/// <summary>
	/// 指定キャラクターの親密度だけを0にしてCSVを作り直す
	/// </summary>
	public IEnumerator InitData (string characterId) {
		List<string[]> rows = ReadCsv () ?? CharacterRows ();
		// An ID not found in the rows is appended with 0, so the file can gain a row here.
		string[] target = rows.Find (row => row [0] == characterId);
		if (target == null) {
			rows.Add (new string[] { characterId, "0" });
		} else {
			target [1] = "0";
		}
		WriteCsv (rows);
		finishInit = true;
		yield break;
	}

	//CSVがまだ無い場合はキャラクター一覧から作る
	private List<string[]> CharacterRows () {
		List<string[]> rows = new List<string[]> ();
		foreach (string castId in WebAPI.char_list.Keys) {
			rows.Add (new string[] { castId, "0" });
		}
		return rows;
	}

	private List<string[]> ReadCsv () {
		if (!File.Exists (CsvPath ())) {
			return null;
		}
		List<string[]> rows = new List<string[]> ();
		foreach (string line in File.ReadAllLines (CsvPath ())) {
			// Lines are trimmed, blank ones are skipped, and each is split at every comma.
			if (line.Trim () != string.Empty) {
				rows.Add (line.Trim ().Split (','));
			}
		}
		return rows;
	}

	private void WriteCsv (List<string[]> rows) {
		List<string> lines = new List<string> ();
		foreach (string[] row in rows) {
			lines.Add (row [0] + "," + row [1]);
		}
		File.WriteAllLines (CsvPath (), lines);
		Debug.Log ("intimacy.csv : " + lines.Count + " characters");
	}
}
