/// <summary>
/// 新規商品通知情報クラス
/// </summary>
public class NewPackageInfo {

	/// <summary>
	/// Lines of one notice; null when the data gives none.
	/// </summary>
	public string[] descriptions;

	public float characterSize;

	public float lineSpace;

	public bool isReleased;

	public string[] GetDescriptions() {
		return descriptions;
	}
}
