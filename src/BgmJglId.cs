/// <summary>
/// BGM・ジングル ID
/// </summary>
public enum BgmJglId {
	BGM_MAIN
}
