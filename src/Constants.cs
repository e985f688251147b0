/// <summary>
/// Game constants; the static ones are tuned by remote settings in GameData.
/// </summary>
public static class Constants
{
	/// <summary>
	/// World units; the screen is 1000 wide.
	/// </summary>
	public const float SCREEN_HEIGHT = 1778;
	/// <summary>
	/// X of the neighbouring level on the play field's strip.
	/// </summary>
	public const float OFFSET_LEFT = -1000;
	public const float OFFSET_RIGHT = 1000;
	public const int SHARE_MIN_SCORE = 10;
	public const int ROUNDS_BETWEEN_SHARE = 3;
	public const int NEW_SKIN_PRICE = 500;

	public static int INTERSTITIALS_FREQUENCY = 3;
	public static int ROUNDS_BETWEEN_RESURRECTIONS = 2;
	public static int SCORE_TO_OFFER_RESURRECTION = 10;
	public static int ADS_REWARD_AMOUNT = 50;
	public static bool HAS_BOTTOM_BANNER = true;
	public static bool IS_CONTINUE_FOR_STARS = true;
	public static int CONTINUE_FOR_STARS_COST = 10;
}
