/*
 * Builds the key/value payloads sent to the server. One kind is a string dictionary describing the
 * player, device and app, optionally extended with spin results or caller parameters. The other is
 * a ServerRequest carrying a smaller set of device and app fields. The private key constants give
 * both kinds the same field names, and the public constants are event tag strings. Every builder
 * is static.
 */
namespace MelriRia
{

using System.Collections.Generic;
using UnityEngine;

public class Reporter
{
	/// <summary>
	/// Field names shared by the dictionary reports and the server requests.
	/// </summary>
	private const string BALANCE_KEY = "balance";

	private const string DEVICE_ID_KEY = "device_id";

	private const string PLATFORM_KEY = "platform";

	private const string LEVEL_KEY = "level";

	private const string APP_ID_KEY = "app_id";

	private const string APP_VERSION_KEY = "app_version";

	private const string WIN_AMOUNT_KEY = "win_amount";

	private const string TOTAL_BET_KEY = "total_bet";

	private const string LINES_KEY = "lines";

	/// <summary>
	/// Holds the key odds_id, under which makeSpinReport stores the odds identifier.
	/// </summary>
	private const string ODDD_ID_KEY = "odds_id";

	private const string OS_VERSION_KEY = "os_version";

	private const string DEVICE_MODEL_KEY = "device_model";

	private const string DEVICE_UNIQUE_ID_KEY = "device_unique_id";

	private const string STAGE_NAME_KEY = "stage_name";

	private const string ADVERTISING_ID_KEY = "advertising_id";

	private const string VENDOR_ID_KEY = "vendor_id";

	private const string FBID_KEY = "fbid";

	/// <summary> In game events </summary>
	public const string SPIN_EVENT_TAG = "SPIN";

	public const string NO_MORE_COINS_EVENT_TAG = "NO_MORE_COINS";

	public const string BONUS_EVENT_TAG = "BONUS";

	public const string SCATTER_EVENT_TAG = "SCATTER";

	public const string BIG_WIN_EVENT_TAG = "BIG_WIN";

	public const string JACKPOT_EVENT_TAG = "JACKPOT";

	public const string LEVEL_UP_EVENT_TAG = "LEVEL_UP";

	public const string FLYING_SACK_EVENT_TAG = "FLYING_SACK";

	public const string MORE_GAMES_OPENED_EVENT_TAG = "MORE_GAMES_OPENED";

	public const string MORE_GAMES_EVENT_TAG = "MORE_GAMES";

	public const string SESSION_START_EVENT_TAG = "SESSION_START";

	public const string PURCHASE_EVENT = "PURCHASE";

	public const string MANUAL_STOP_SPIN_EVENT_TAG = "MANUAL_STOP_SPIN";

	public const string WILD_DRAGON_EVENT_TAG = "WILD_DRAGON";

	public const string PUZZLE_EVENT_TAG = "PUZZLE";

	public const string COIN_RAIN_EVENT_TAG = "COIN_RAIN";

	public const string DOWNLOAD_FAILED = "DOWNLOAD_FAILED";

	/// <summary> Cross promotion events </summary>
	public const string INTERSTITIAL_CALLED_EVENT_TAG = "INTERSTITIAL_CALLED";

	public const string INTERSTITIAL_SHOWN_EVENT_TAG = "INTERSTITIAL_SHOWN";

	public const string INTERSTITIAL_CLICKED_EVENT_TAG = "INTERSTITIAL_CLICKED";

	public const string SLIDING_OFFER_SHOWN_EVENT_TAG = "SLIDING_OFFER_SHOWN";

	public const string SLIDING_OFFER_CALLED_EVENT_TAG = "SLIDING_OFFER_CALLED";

	public const string SLIDING_OFFER_CLICKED_EVENT_TAG = "SLIDING_OFFER_CLICKED";

	public const string FACEBOOK_LOGIN_EVENT_TAG = "FACEBOOK_LOGIN";

	public const string FACEBOOK_LOGOUT_EVENT_TAG = "FACEBOOK_LOGOUT";

	public const string SYNC_FROM_SERVER_EVENT_TAG = "SYNC_FROM_SERVER";

	public const string DEVICE_LANGUAGE = "device_language";

	public const string COIN_STORE_PLACEMENT = "COIN_STORE";

	public const string SOLITAIRE_NEW_GAME_EVENT_TAG = "SOLITAIRE_NEW_GAME";

	/// <summary> Constructor of this object </summary>
	public Reporter()
	{
	}

	/// <summary>
	/// Takes the standard report and adds the spin's win amount, total bet, line count and odds id
	/// as strings. These four keys differ from every standard key, so Add never meets a duplicate.
	/// </summary>
	public static Dictionary<string, string> makeSpinReport(IPlayer player, ISpinResult spin, int lines, long total_bet, string odds_id)
	{
	   Dictionary<string, string> result = makeStandardReport(player);
		result.Add(WIN_AMOUNT_KEY, spin.winAmount.ToString());
		result.Add(TOTAL_BET_KEY, total_bet.ToString());
		result.Add(LINES_KEY, lines.ToString());
		result.Add(ODDD_ID_KEY, odds_id);
		return result;
	}

	/// <summary>
	/// Collects balance, level, ids and versions from the player, GameConfig and SystemInfo.
	/// stage_name is added only when AppEnvironment.instance tests true; every other key is always
	/// present.
	/// </summary>
	public static Dictionary<string, string> makeStandardReport(IPlayer player)
	{
	   Dictionary<string, string> reportContent = new Dictionary<string, string>();
		reportContent.Add(BALANCE_KEY, player.getBalance().ToString());
		reportContent.Add(DEVICE_ID_KEY, player.getDeviceId());
		string platformName = Tools.getPlatformName();
		reportContent.Add(PLATFORM_KEY, platformName);
		reportContent.Add(LEVEL_KEY, player.getLevel().ToString());
		reportContent.Add(APP_ID_KEY, GameConfig.data.APP_ID);
		reportContent.Add(APP_VERSION_KEY, GameConfig.data.APP_VERSION);
		reportContent.Add(FBID_KEY, player.getFacebookID());
		reportContent.Add(OS_VERSION_KEY, SystemInfo.operatingSystem);
		reportContent.Add(DEVICE_MODEL_KEY, SystemInfo.deviceModel);
		reportContent.Add(DEVICE_UNIQUE_ID_KEY, SystemInfo.deviceUniqueIdentifier);
		if (AppEnvironment.instance)
		{
			reportContent.Add(STAGE_NAME_KEY, AppEnvironment.instance.getStageName());
		}
		reportContent.Add(ADVERTISING_ID_KEY, GameConfig.getAdvertisingIdentifier());
		reportContent.Add(VENDOR_ID_KEY, GameConfig.getVendorIdentifier());
		return reportContent;
	}

	/// <summary>
	/// Standard keys win over caller parameters. With parameters {level: 9, x: 1}, the player's own
	/// level stays and only x is added.
	/// </summary>
	public static Dictionary<string, string> makeStandardReportWithParameters(IPlayer player, Dictionary<string, string> parameters)
	{
	   Dictionary<string, string> result = makeStandardReport(player);
		foreach (string k in parameters.Keys)
		{
			if (!result.ContainsKey(k))
			{
				result.Add(k, parameters[k]);
			}
		}
		return result;
	}

	/// <summary>
	/// Carries fewer fields than makeStandardReport: no balance, level, OS version, stage name,
	/// advertising id or vendor id.
	/// </summary>
	public static ServerRequest getStandardServerRequest(IPlayer player)
	{
	   ServerRequest request = ServerRequest.createRequest();
		request.addField(DEVICE_ID_KEY, player.getDeviceId());
		request.addField(PLATFORM_KEY, Tools.getPlatformName());
		request.addField(DEVICE_MODEL_KEY, SystemInfo.deviceModel);
		request.addField(APP_ID_KEY, GameConfig.data.APP_ID);
		request.addField(DEVICE_UNIQUE_ID_KEY, SystemInfo.deviceUniqueIdentifier);
		request.addField(FBID_KEY, player.getFacebookID());
		request.addField(APP_VERSION_KEY, GameConfig.data.APP_VERSION);
		return request;
	}

	/// <summary>
	/// Caller parameters are passed to addFields after the standard fields are in place.
	/// </summary>
	public static ServerRequest getStandardServerRequestWithParameters(IPlayer player, Dictionary<string, string> parameters)
	{
	   ServerRequest request = getStandardServerRequest(player);
		request.addFields(parameters);
		return request;
	}
}

}
