/// <summary>
/// Scene identifiers: Loading, Top, OpeningMovie, Mypage, Battle and BossBattle.
/// </summary>
public enum Scene
{
		Loading,
		Top,
		OpeningMovie,
		Mypage,
		Battle,
		BossBattle,
}
