/*
 * Loads the master data from the Data/master resource when it is constructed and answers lookups
 * by item ID, quest ID or index. Load fills the item-name and quest dictionaries, the quest
 * display order and the new-package array, and then compares the trailing CRC-32. Lookups index
 * straight into these collections, so an unknown ID or index throws.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// データ管理クラス
/// </summary>
/// <remarks>
/// Data/master.bytes の構成（ビッグエンディアン、文字列は ReadUTF8）:
/// short アイテム数, { int ID, 文字列 名前 }
/// short クエスト数, { int ID, 文字列 タイトル, short 補足説明数（0 はなし）, { 文字列 },
///   int 収集アイテムID, int 個数, short 報酬数, { int アイテムID, int 個数 } }
/// short 新規商品数, { short 行数, { 文字列 }, int 文字サイズ×100, int 行間×100, bool 発売済み }
/// int ここまでの全バイトの CRC-32
/// </remarks>
public class DataManager {

	public GameData gameData = new GameData();

	private Dictionary<int, string> itemNames = new Dictionary<int, string>();

	private Dictionary<int, QuestInfo> questInfos = new Dictionary<int, QuestInfo>();

	// 表示順のクエスト ID
	private int[] questIndexTable;

	private NewPackageInfo[] newPackageInfos;

	public DataManager() {
		Load(Resources.Load<TextAsset>("Data/master").bytes);
	}

	/// <summary>
	/// マスターデータ読み込み（CRC-32 が合わなければ例外）
	/// </summary>
	public void Load(byte[] bytes) {
		DataInputStream stream = new DataInputStream(new MemoryStream(bytes));

		int itemNum = stream.ReadShort(true);
		for (int i = 0; i < itemNum; i++) {
			// C# evaluates the index before the right-hand side, so the ID is read before the
			// name, as the file requires. A repeated ID keeps the last name.
			itemNames[stream.ReadInt(true)] = stream.ReadUTF8(true);
		}

		questIndexTable = new int[stream.ReadShort(true)];
		for (int i = 0; i < questIndexTable.Length; i++) {
			QuestInfo questInfo = new QuestInfo();
			// The ID goes into both the order table and the record. A duplicate ID gives two table
			// entries that both resolve to the later record.
			questInfo.id = questIndexTable[i] = stream.ReadInt(true);
			questInfo.title = stream.ReadUTF8(true);
			questInfo.subDescriptions = ReadStrings(stream);
			questInfo.itemId = stream.ReadInt(true);
			questInfo.itemCount = stream.ReadInt(true);
			questInfo.rewardItemIds = new int[stream.ReadShort(true)];
			questInfo.rewardItemCounts = new int[questInfo.rewardItemIds.Length];
			for (int j = 0; j < questInfo.rewardItemIds.Length; j++) {
				questInfo.rewardItemIds[j] = stream.ReadInt(true);
				questInfo.rewardItemCounts[j] = stream.ReadInt(true);
			}
			questInfos[questInfo.id] = questInfo;
		}

		newPackageInfos = new NewPackageInfo[stream.ReadShort(true)];
		for (int i = 0; i < newPackageInfos.Length; i++) {
			NewPackageInfo newPackageInfo = new NewPackageInfo();
			newPackageInfo.descriptions = ReadStrings(stream);
			// The value is stored in hundredths, so 150 becomes 1.5.
			newPackageInfo.characterSize = stream.ReadInt(true) / 100f;
			newPackageInfo.lineSpace = stream.ReadInt(true) / 100f;
			newPackageInfo.isReleased = stream.ReadBoolean();
			newPackageInfos[i] = newPackageInfo;
		}

		long crc = CRC32.GetValue(bytes, (int)stream.Position);
		// The int is read signed. Masking with 0xffffffffL yields the unsigned value that the long
		// CRC is compared with; for example, -1 becomes 4294967295.
		bool valid = (stream.ReadInt(true) & 0xffffffffL) == crc;
		stream.Close();
		if (!valid) {
			throw new InvalidDataException("master data: CRC-32 mismatch");
		}
	}

	// 個数つきの文字列配列（0 個なら null）
	private string[] ReadStrings(DataInputStream stream) {
		// A count of 0 gives null, not an empty array. QuestDialog uses ?? on this to fall back to
		// the generated description.
		int num = stream.ReadShort(true);
		if (num == 0) {
			return null;
		}
		string[] strings = new string[num];
		for (int i = 0; i < num; i++) {
			strings[i] = stream.ReadUTF8(true);
		}
		return strings;
	}

	public string GetItemName(int id) {
		return itemNames[id];
	}

	public int[] GetQuestIndexTable() {
		return questIndexTable;
	}

	public QuestInfo GetQuestInfo(int id) {
		return questInfos[id];
	}

	public int GetNewPackageInfoNum() {
		return newPackageInfos.Length;
	}

	public NewPackageInfo GetNewPackageInfo(int index) {
		return newPackageInfos[index];
	}
}
