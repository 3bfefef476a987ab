/// <summary>
/// Stage table of the Monday event, in the StageData.DataOffset layout.
/// </summary>
public static class MondayEventStageData
{
	public static int worldNumber = -1;
	public static int stageNumber;
	public static int stageTotal = 3;

	public static string[] data = new string[]
	{
	//	X	Y	色	手数	皿	ボス	色1	色2	色3	色4	色5	色6	色7
		"7","7","4","18","0","0","8","0","0","0","0","0","0",
		"7","7","4","20","0","0","0","8","0","0","0","0","0",
		"7","7","5","22","0","1","0","0","8","8","0","0","0",
	};

	public static string Get(int stageIndex0, StageData.DataOffset offset)
	{
		return data[stageIndex0 * 13 + (int)offset];
	}
}
