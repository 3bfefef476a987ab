using JsonFx.Json;

/// <summary>
/// Reads the JSON text of a Facebook answer.
/// </summary>
public static class FacebookUtility
{
	public static FacebookManager.Result Deserialize(FBResult result)
	{
		if(result == null || string.IsNullOrEmpty(result.Text))
		{
			return null;
		}
		return JsonReader.Deserialize<FacebookManager.Result>(result.Text);
	}
}
