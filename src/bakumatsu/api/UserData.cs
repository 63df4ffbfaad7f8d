/*
 * Holds the player's profile and progress in private fields behind read-only properties, and keeps
 * a subset in PlayerPrefs under keys named after the KEYS enum. load reads that subset, using
 * defaults that match the field initializers, and save writes it back and flushes. The setters for
 * name, terms, scenario, tutorial, prologue, training and deck change a field and save at once.
 * The JSON methods fill fields from server replies and keep the old value for most absent keys.
 * Stamina, energy, take-over data, counts and the rogo flag are never written by save, so they
 * live only in memory.
 */
using UnityEngine;

namespace bakumatsu.api {
	public class UserData {
		/// <summary>
		/// Each member's ToString name is the PlayerPrefs key for one field, so renaming a member
		/// leaves any value stored under the old name unread.
		/// </summary>
		private enum KEYS {
			USER_ID,
			USER_NAME,
			FRIEND_CODE,
			INVITE_CODE,
			IS_IN_TUTORIAL,
			PLAYING_SCENARIO,
			PLAYING_SCENARIO_IDX,
			REGIST_USER,
			TRAINING_FLAG,
			PRIMARY_DECK,
			NOW_SENARIO_SHEET,
			NEXT_SCENARIO_LABEL,
			PLAY_MODE,
			TERMS_FLAG,
			PROLOGUE_FLAG,
		};

		public enum UTAGE_KEYS {
			DEFAULT,
			GALLERY,
		}

		private string m_userId = string.Empty;
		private string m_name = string.Empty;
		private string m_friendCode = string.Empty;
		private string m_inviteCode = string.Empty;
		private string m_takeOverCode = string.Empty;
		private int m_stamina = 0;
		private int m_energy = 0;
		private long m_staminaRecoveryTm = 0;
		private int m_presentBadge = 0;
		private int m_inviteCount = 0;
		private bool m_registFlag = false;
		/// <summary>
		/// With these defaults, and the same defaults in load, a fresh install reads tutorialFlag,
		/// prologueFlag and showTerms as true and registFlag as false.
		/// </summary>
		private bool m_tutorialFlag = true;
		private int m_scenarioNo = 1;
		private int m_scenarioIdx = 0;
		private bool m_trainingFlag = false;
		private bool m_prologueFlag = true;
		private int m_primaryDeckId = 0;
		/// <summary>
		/// These initial values are also the fallbacks in load, which passes the current field as
		/// the default.
		/// </summary>
		private string m_nowScenarioSheet = "tsv_Opening";
		private string m_nextScenarioLabel = "Opening";
		private int m_takeOverAvailableTm = 0;
		private int m_friendMax = 0;
		private int m_questScore = 0;
		private int m_loginBonusItem = 0;
		/// <summary>
		/// setUserName sets this flag, and nothing in this class clears it.
		/// </summary>
		public bool isUserNameUpdated = false;
		/// <summary>
		/// Not saved: setRogoFlg changes only memory, so each new UserData starts with it true
		/// again.
		/// </summary>
		private bool m_rogoFlag = true;
		private bool m_termsFlag = true;

		public string userId {
			get {
				return m_userId;
			}
		}

		public string name {
			get {
				return m_name;
			}
		}

		public string friendCode {
			get {
				return m_friendCode;
			}
		}

		public string inviteCode {
			get {
				return m_inviteCode;
			}
		}

		public string takeOverCode {
			get {
				return m_takeOverCode;
			}
		}

		public int stamina {
			get {
				return m_stamina;
			}
		}

		public int energy {
			get {
				return m_energy;
			}
		}

		public long staminaRecoverTm {
			get {
				return m_staminaRecoveryTm;
			}
		}

		public int presentBadge {
			get {
				return m_presentBadge;
			}
		}

		public int inviteCount {
			get {
				return m_inviteCount;
			}
		}

		public bool tutorialFlag {
			get {
				return m_tutorialFlag;
			}
		}

		public bool registFlag {
			get {
				return m_registFlag;
			}
		}

		public bool trainingFlag {
			get {
				return m_trainingFlag;
			}
		}

		public int primaryDeckId {
			get {
				return m_primaryDeckId;
			}
		}

		public int playingScenario {
			get {
				return m_scenarioNo;
			}
		}

		public int playingScenarioIdx {
			get {
				return m_scenarioIdx;
			}
		}

		public int takeOverAvailableTm {
			get {
				return m_takeOverAvailableTm;
			}
		}

		public int friendMax {
			get {
				return m_friendMax;
			}
		}

		public int questScore {
			get {
				return m_questScore;
			}
		}

		/// <summary>
		/// The only property with a setter, so callers can overwrite the login bonus value that
		/// loginUser recorded.
		/// </summary>
		public int loginBonusItem {
			get {
				return m_loginBonusItem;
			}
			set {
				m_loginBonusItem = value;
			}
		}

		public bool prologueFlag {
			get {
				return m_prologueFlag;
			}
		}

		public string nowScenarioSheet {
			get {
				return m_nowScenarioSheet;
			}
		}

		public string nextScenarioLabel {
			get {
				return m_nextScenarioLabel;
			}
		}

		public bool showTerms{
			get{
				return m_termsFlag;
			}
		}

		public bool showRogo{
			get{
				return m_rogoFlag;
			}
		}

		public void load() {
			m_userId = PlayerPrefs.GetString(KEYS.USER_ID.ToString(), string.Empty);
			m_name = PlayerPrefs.GetString(KEYS.USER_NAME.ToString(), string.Empty);
			m_friendCode = PlayerPrefs.GetString(KEYS.FRIEND_CODE.ToString(), string.Empty);
			m_inviteCode = PlayerPrefs.GetString(KEYS.INVITE_CODE.ToString(), string.Empty);
			// Flags are stored as 1 or 0. Tutorial, prologue and terms count only exactly 1 as
			// true, while regist and training count any non-zero value as true; e.g. a stored 2
			// reads tutorial false but regist true.
			m_tutorialFlag = PlayerPrefs.GetInt(KEYS.IS_IN_TUTORIAL.ToString(), 1) == 1 ? true : false;
			m_scenarioNo = PlayerPrefs.GetInt(KEYS.PLAYING_SCENARIO.ToString(), 1);
			m_scenarioIdx = PlayerPrefs.GetInt(KEYS.PLAYING_SCENARIO_IDX.ToString(), 0);
			m_registFlag = PlayerPrefs.GetInt(KEYS.REGIST_USER.ToString(), 0) == 0 ? false : true;
			m_prologueFlag = PlayerPrefs.GetInt(KEYS.PROLOGUE_FLAG.ToString(), 1) == 1 ? true : false;
			m_trainingFlag = PlayerPrefs.GetInt(KEYS.TRAINING_FLAG.ToString(), 0) == 0 ? false : true;
			m_primaryDeckId = PlayerPrefs.GetInt(KEYS.PRIMARY_DECK.ToString(), 0);
			m_nowScenarioSheet = PlayerPrefs.GetString(KEYS.NOW_SENARIO_SHEET.ToString(), m_nowScenarioSheet);
			m_nextScenarioLabel = PlayerPrefs.GetString(KEYS.NEXT_SCENARIO_LABEL.ToString(), m_nextScenarioLabel);
			m_termsFlag = PlayerPrefs.GetInt(KEYS.TERMS_FLAG.ToString(), 1) == 1 ? true : false;
		}

		public void save() {
			PlayerPrefs.SetString(KEYS.USER_ID.ToString(), m_userId);
			PlayerPrefs.SetString(KEYS.USER_NAME.ToString(), m_name);
			PlayerPrefs.SetString(KEYS.FRIEND_CODE.ToString(), m_friendCode);
			PlayerPrefs.SetString(KEYS.INVITE_CODE.ToString(), m_inviteCode);
			PlayerPrefs.SetInt(KEYS.IS_IN_TUTORIAL.ToString(), m_tutorialFlag ? 1 : 0);
			PlayerPrefs.SetInt(KEYS.PLAYING_SCENARIO.ToString(), m_scenarioNo);
			PlayerPrefs.SetInt(KEYS.PLAYING_SCENARIO_IDX.ToString(), m_scenarioIdx);
			PlayerPrefs.SetInt(KEYS.REGIST_USER.ToString(), m_registFlag ? 1 : 0);
			PlayerPrefs.SetInt(KEYS.PROLOGUE_FLAG.ToString(), m_prologueFlag ? 1 : 0);
			PlayerPrefs.SetInt(KEYS.TRAINING_FLAG.ToString(), m_trainingFlag ? 1 : 0);
			PlayerPrefs.SetInt(KEYS.PRIMARY_DECK.ToString(), m_primaryDeckId);
			PlayerPrefs.SetString(KEYS.NOW_SENARIO_SHEET.ToString(), m_nowScenarioSheet);
			PlayerPrefs.SetString(KEYS.NEXT_SCENARIO_LABEL.ToString(), m_nextScenarioLabel);
			PlayerPrefs.SetInt(KEYS.TERMS_FLAG.ToString(), m_termsFlag ? 1 : 0);
			// PlayerPrefs.Save flushes the values set above so they outlast the process.
			PlayerPrefs.Save();
		}

		public void setUserName(string userName) {
			m_name = userName;
			isUserNameUpdated = true;
			save();
		}

		public void setRogoFlg(bool flg){
			m_rogoFlag = flg;
		}

		public void setTermsFlg(bool flg){
			m_termsFlag = flg;
			save();
		}

		public void setScenario(string nowScenarioSheet, string nextScenarioLabel) {
			m_nowScenarioSheet = nowScenarioSheet;
			m_nextScenarioLabel = nextScenarioLabel;
			save();
		}

		public void finishTutorial() {
			m_tutorialFlag = false;
			save();
		}

		public void finishPrologue() {
			m_prologueFlag = false;
			save();
		}

		public void finishTrainingTutorial() {
			m_trainingFlag = true;
			save();
		}

		public void setPrimaryDeck(int deckId) {
			// Returning early skips a PlayerPrefs write when the deck is unchanged.
			if (m_primaryDeckId == deckId) {
				return;
			}
			m_primaryDeckId = deckId;
			save();
		}

		public void addInviteCount() {
			// Only in memory; save does not store the invite count.
			m_inviteCount++;
		}

		public void registUser(JSONObject json) {
			// userID must be present, since it is read without the null check that the friend keys
			// get. friend_code is checked after friendId, so when both are present friend_code
			// wins.
			m_userId = json["userID"].str;
			if (json["friendId"] != null) {
				m_friendCode = json["friendId"].str;
			}
			if (json["friend_code"] != null) {
				m_friendCode = json["friend_code"].str;
			}
			m_registFlag = true;
			save();
		}

		public void registUser(JSONObject json, string newUserID) {
			// The id comes from the caller instead of the JSON; the friend-code handling matches
			// the other overload.
			m_userId = newUserID;
			if (json["friendId"] != null) {
				m_friendCode = json["friendId"].str;
			}
			if (json["friend_code"] != null) {
				m_friendCode = json["friend_code"].str;
			}
			m_registFlag = true;
			save();
		}

		public void loginUser(JSONObject json) {
			// presentBadge, inviteCount, energy, stamina and inviteCode must all be present.
			// Numeric values are cast from .n to int, which drops fractions, and energy and
			// stamina arrive as strings that go through stringToInt.
			m_presentBadge = (int)json["presentBadge"].n;
			m_inviteCount = (int)json["inviteCount"].n;
			m_energy = int.Parse(stringToInt(json["energy"].str));
			m_stamina = int.Parse(stringToInt(json["stamina"].str));
			m_staminaRecoveryTm = (json["staminaRecoveryTime"] != null) ? (int)json["staminaRecoveryTime"].n : m_staminaRecoveryTm;
			m_inviteCode = json["inviteCode"].str;
			if (json["loginBonus"] != null) {
				// The login bonus is overwritten only when the reply carries one; otherwise the
				// previous value stays.
				m_loginBonusItem = (int)json["loginBonus"]["item"].n;
			}
			save();
		}

		public void updateUser(JSONObject json) {
			// Unlike the other keys here, a missing stamina sets stamina to 0 instead of keeping
			// the old value.
			m_stamina = (json["stamina"] != null) ? int.Parse(stringToInt(json["stamina"].str)) : 0;
			m_staminaRecoveryTm = (json["staminaRecoveryTime"] != null) ? (int)json["staminaRecoveryTime"].n : m_staminaRecoveryTm;
			m_energy = (json["energy"] != null) ? int.Parse(stringToInt(json["energy"].str)) : m_energy;
			save();
		}

		public void takeOver(JSONObject json) {
			// The take-over code and time are kept only in memory, since this method does not save
			// and save does not store them.
			m_takeOverCode = (json["code"] != null) ? json["code"].str : m_takeOverCode;
			m_takeOverAvailableTm = (json["availableTime"] != null) ? (int)json["availableTime"].n : m_takeOverAvailableTm;
		}

		public void playerData(JSONObject json) {
			// Each key updates its field only when present, and nothing here is saved.
			m_friendMax = (json["friendMax"] != null) ? (int)json["friendMax"].n : m_friendMax;
			m_questScore = (json["questScore"] != null) ? (int)json["questScore"].n : m_questScore;
			m_energy = (json["energy"] != null) ? int.Parse(stringToInt(json["energy"].str)) : m_energy;
			m_stamina = (json["stamina"] != null) ? int.Parse(stringToInt(json["stamina"].str)) : m_stamina;
			m_staminaRecoveryTm = (json["staminaRecoveryTime"] != null) ? (int)json["staminaRecoveryTime"].n : m_staminaRecoveryTm;
		}

		private string stringToInt(string str) {
			// Maps null or empty to "0" so that int.Parse gets a number, e.g. "" becomes 0; other
			// text that is not a number still makes int.Parse throw.
			return (string.IsNullOrEmpty(str)) ? "0" : str;
		}
	}
}
