/*
 * Quest dialog. SetInfo shows the title, then either the quest's supplementary lines or, when the
 * data has none, the generated collect-N-items line. It shows the rewards only when rewardVisible
 * is true, and adds one button at x 0 under the dialog itself.
 */
using UnityEngine;

/// <summary>
/// クエストダイアログ
/// </summary>
public class QuestDialog : SystemDialog {

	public TextMesh title;

	public TextMesh description;

	public TextMesh reward;

	// スタンプ
	public AnimationObject stamp;

	/// <summary>
	/// クエスト情報と閉じるボタンを設定する
	/// </summary>
	/// <param name="cleared">クリア済みか。</param>
	/// <param name="rewardVisible">報酬を表示するか。</param>
	public void SetInfo(DataManager dataManager, int questId, string buttonPath, int buttonId, ButtonObject.EventHandler eventHandler, bool cleared, bool rewardVisible) {
		QuestInfo questInfo = dataManager.GetQuestInfo(questId);
		title.text = questInfo.title;
		description.text = string.Join("\n", questInfo.GetSubDescriptions() ?? questInfo.GetDescriptions(dataManager));
		reward.text = rewardVisible ? questInfo.GetAllRewardText(dataManager) : "";
		SetButton(null, buttonPath, 0f, buttonId, eventHandler);
	}
}
