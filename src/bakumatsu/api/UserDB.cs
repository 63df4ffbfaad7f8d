/*
 * Wraps one UserData and passes parsed server JSON to its matching update method, returning early
 * when the JSON is a null value. getUser loads stored values from PlayerPrefs while isFirst is
 * set. parseResponseUser passes on the value under the response's first key rather than the whole
 * object, so that key must exist.
 */
namespace bakumatsu.api {
	public class UserDB {

		private bool isFirst = true;

		private UserData userData = new UserData();

		public UserDB() {
		}

		public UserData getUser() {
			if (isFirst) {
				userData.load();
			}
			return userData;
		}

		public void parseRegist(JSONObject json) {
			if (json.IsNull) {
				return;
			}

			userData.registUser(json);
		}

		public void parseRegist(JSONObject json, string newUserID) {
			if (json.IsNull) {
				return;
			}

			userData.registUser(json, newUserID);
		}

		public void parseLogin(JSONObject json) {
			if (json.IsNull) {
				return;
			}

			userData.loginUser(json);
		}

		public void parseResponseUser(JSONObject json) {
			if (json.IsNull) {
				return;
			}

			userData.updateUser(json[json.keys[0]]);
		}

		public void parseTakeOver(JSONObject json) {
			if (json.IsNull) {
				return;
			}

			userData.takeOver(json);
		}

		public void parsePlayerData(JSONObject json){
			if (json.IsNull){
				return;
			}
			userData.playerData(json);
		}
	}
}
