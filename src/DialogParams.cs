/// <summary>
/// The player's answer to an information dialog, kept as one decimal digit of
/// SaveData.incentiveParam.
/// </summary>
public enum DialogParams {
	NegativeClick = 0,
	PositiveClick = 1,
}
