/// <summary>
/// Stage table of the difficult set, in the StageData.DataOffset layout.
/// </summary>
public static class DifficultStageData
{
	public static int worldNumber = -1;
	public static int stageNumber;
	public static int stageTotal = 5;

	public static string[] data = new string[]
	{
	//	X	Y	色	手数	皿	ボス	色1	色2	色3	色4	色5	色6	色7
		"7","7","5","16","0","0","10","10","0","0","0","0","0",
		"7","7","5","16","0","0","0","10","10","0","0","0","0",
		"7","7","6","18","0","0","8","8","8","0","0","0","0",
		"7","7","6","18","0","0","0","0","10","10","10","0","0",
		"7","7","6","20","0","1","12","0","0","0","0","12","0",
	};

	public static string Get(int stageIndex0, StageData.DataOffset offset)
	{
		return data[stageIndex0 * 13 + (int)offset];
	}
}
