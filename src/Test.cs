/// <summary>
/// Holds fixed device id and country code constants.
/// </summary>
public class Test {
	public const string DEVICE_ID = "123456789";
	public const string COUNTRY = "JP";
}
