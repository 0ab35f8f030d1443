using UnityEngine;

/// <summary>
/// セーブデータクラス
/// </summary>
public class GameData {

	public const string PLAYER_PREFS_KEY_QUEST_STATE = "QUEST_STATE_";

	/// <summary>
	/// クエスト状態（0:未保存 1:未クリア 2:クリア済み）
	/// </summary>
	public int GetQuestState(int id) {
		return PlayerPrefs.GetInt(PLAYER_PREFS_KEY_QUEST_STATE + id, 0);
	}
}
