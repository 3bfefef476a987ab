/// <summary>
/// Stage table of the bonus set, in the StageData.DataOffset layout, with the prize weights of
/// each bonus stage. The rows repeat: odd stages use the first, even stages the second.
/// </summary>
public static class BonusStageData
{
	/// <summary>
	/// Prizes in the numbering of StageModeManager.OpenClear; None gives nothing.
	/// </summary>
	public enum PresentDataOffset
	{
		None = 0,
		Chance = 1,
		Continue = 2,
		Rainbow = 3,
		Diamond = 4,
		Slow = 5,
		Bomb = 6,
		Cross = 7,
	}

	public static int worldNumber = -1;
	public static int stageNumber;
	// One stage for each entry of BonusStageIcon.BonusStageStage.
	public static int stageTotal = 21;

	private static readonly string[] rows = new string[]
	{
	//	X	Y	色	手数	皿	ボス	色1	色2	色3	色4	色5	色6	色7
		"7","7","4","15","0","0","10","0","0","0","0","0","0",
		"7","7","5","15","0","0","0","0","10","0","0","0","0",
	};

	public static string[] data = StageData.Repeat(rows, stageTotal);

	//	なし	ライフ	コンティニュー	レインボー	ダイヤ	スロー	ボム	クロス (千分率)
	private static readonly int[] presents = new int[]
	{
		0, 300, 150, 100, 50, 150, 125, 125,
		0, 250, 150, 150, 100, 100, 125, 125,
	};

	public static string Get(int stageIndex0, StageData.DataOffset offset)
	{
		return data[stageIndex0 * 13 + (int)offset];
	}

	/// <summary>
	/// Weight per mille of the prize for bonus stage stageNo (one-based).
	/// </summary>
	public static int GetPresent(int stageNo, PresentDataOffset offset)
	{
		return presents[((stageNo - 1) % (presents.Length / 8)) * 8 + (int)offset];
	}
}
