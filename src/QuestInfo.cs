/// <summary>
/// クエスト情報クラス
/// </summary>
public class QuestInfo {

	public int id;

	public string title;

	// 補足説明（なければ null）
	public string[] subDescriptions;

	// 集めるアイテムと個数
	public int itemId;

	public int itemCount;

	// 報酬アイテムと個数
	public int[] rewardItemIds;

	public int[] rewardItemCounts;

	public string[] GetSubDescriptions() {
		return subDescriptions;
	}

	/// <summary>
	/// アイテム名から説明文を作る
	/// </summary>
	public string[] GetDescriptions(DataManager dataManager) {
		// Builds one line from the item name and count; for example, name X with a count of 3
		// gives "Xを3個集める". An unknown itemId throws in GetItemName.
		return new string[] { dataManager.GetItemName(itemId) + "を" + itemCount + "個集める" };
	}

	/// <summary>
	/// 全報酬の文字列
	/// </summary>
	public string GetAllRewardText(DataManager dataManager) {
		string[] texts = new string[rewardItemIds.Length];
		for (int i = 0; i < texts.Length; i++) {
			// IDs and counts are paired by index, so two rewards give "A×2 B×5". With no rewards,
			// Join returns an empty string.
			texts[i] = dataManager.GetItemName(rewardItemIds[i]) + "×" + rewardItemCounts[i];
		}
		return string.Join(" ", texts);
	}
}
