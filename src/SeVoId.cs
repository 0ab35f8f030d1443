/// <summary>
/// 効果音・ボイス ID
/// </summary>
public enum SeVoId {
	SE_DECIDE,
	SE_OPEN,
	SE_CLOSE
}
