/// <summary>
/// Stage table of the main set. Each stage owns 13 consecutive strings of data, in DataOffset
/// order; every other set uses the same layout. The rows below repeat, so stage 6 plays like
/// stage 1.
/// </summary>
public static class StageData
{
	public enum DataOffset
	{
		//盤面の横ブロック数
		BlockTotalX = 0,
		//盤面の縦ブロック数
		BlockTotalY = 1,
		//色の数(3～7)
		ColorTotal = 2,
		//手数
		TouchTotal = 3,
		//皿の数
		Plate = 4,
		//ボスステージなら1
		Boss = 5,
		//色ごとの消去目標(ColorTotal個まで使う)
		Color1 = 6,
		Color2 = 7,
		Color3 = 8,
		Color4 = 9,
		Color5 = 10,
		Color6 = 11,
		Color7 = 12,
	}

	public static int worldNumber = -1;
	public static int stageNumber;
	public static int stageTotal = 250;

	private static readonly string[] rows = new string[]
	{
	//	X	Y	色	手数	皿	ボス	色1	色2	色3	色4	色5	色6	色7
		"7","7","4","20","0","0","5","5","0","0","0","0","0",
		"7","7","4","20","4","0","5","0","5","0","0","0","0",
		"7","7","5","22","0","0","5","5","5","0","0","0","0",
		"7","7","5","25","0","0","0","8","0","8","0","0","0",
		"7","7","5","25","0","1","10","0","0","0","10","0","0",
	};

	public static string[] data = Repeat(rows, stageTotal);

	public static string Get(int stageIndex0, DataOffset offset)
	{
		return data[stageIndex0 * 13 + (int)offset];
	}

	/// <summary>
	/// Builds the data of total stages by repeating rowData (13 strings a row) in order.
	/// </summary>
	public static string[] Repeat(string[] rowData, int total)
	{
		string[] result = new string[total * 13];
		for(int ii = 0; ii < result.Length; ++ii)
		{
			result[ii] = rowData[ii % rowData.Length];
		}
		return result;
	}
}
