/*
 * Static front end for ratings, analytics events, ads, mail and web pages. Calls reach a Java
 * adapter class through AndroidJavaClass only on Android, and on other platforms those methods
 * just log. String and bool lookups log and return fixed defaults, and AlreadyRated and
 * SendFriendTell build their results from those values. A static flag tracks whether ads are
 * showing, so repeated show or hide requests reach the adapter once. The single instance method,
 * ExitToTitleIfPossible, loads the title scene from the game.
 */
using System;
using UnityEngine;

[AddComponentMenu("")]
public class BFGLib : MonoBehaviour
{
	/// <summary>
	/// Class name used by every AndroidJavaClass call below; each call opens a fresh handle and
	/// disposes it through its using block.
	/// </summary>
	public const string kJavaClass = "com.torreno.primate.BFGLibAdapter";

	protected const string BFGRATING_APP_NAME = "bfgrating/app_name";
	protected const string BFGRATING_APP_ID = "bfgrating/apple_store_id";
	
	/// <summary>
	/// Keys for the tell-a-friend strings; their values may contain literal placeholder tokens that
	/// SendFriendTell replaces.
	/// </summary>
	protected const string TELL_A_FRIEND_URL = "tellAFriend/tell_a_friend_url_template";
	protected const string TELL_A_FRIEND_SHORT_NAME = "tellAFriend/tell_a_friend_short_name";
	protected const string TELL_A_FRIEND_HYPH_NAME = "tellAFriend/tell_a_friend_hyphenated_name";
	protected const string TELL_A_FRIEND_SUBJECT = "tellAFriend/tell_a_friend_subject";
	protected const string TELL_A_FRIEND_BODY = "tellAFriend/tell_a_friend_body";
	
	/// <summary>
	/// Keys of stored flags read by AlreadyRated; either one being true counts as already rated.
	/// </summary>
	protected const string kbfgRatingDeclinedToRate = "kbfgRatingDeclinedToRate";
	protected const string kbfgRatingRatedCurrentVersion = "kbfgRatingRatedCurrentVersion";

	protected const string kPrivacyUrl = "http://www.publisher.example/company/privacy.html";
	protected const string kTermsUrl = "http://www.publisher.example/company/terms.html";

	/// <summary>
	/// Null until AlreadyRated is first read or given true; afterwards it caches the result, so
	/// GetBool is not asked again during the run.
	/// </summary>
	protected static bool? m_alreadyRated;

    public static bool NewsletterSent
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// True between ShowAds and HideAds; both methods check it, so the adapter only sees
    /// alternating show and hide calls.
    /// </summary>
    protected static bool m_showingAds = false;

	public static bool AlreadyRated
	{
		get
		{
			if (m_alreadyRated == null)
				m_alreadyRated = GetBool(kbfgRatingDeclinedToRate) || GetBool(kbfgRatingRatedCurrentVersion);

			return (bool)m_alreadyRated;
		}

		// Only true is honoured: it sets the cache and asks SetBool to store the flag. Assigning
		// false changes nothing.
		set
		{
			if (value == true)
			{
				m_alreadyRated = true;
				SetBool(kbfgRatingRatedCurrentVersion, true);
			}
		}
	}

	/// <summary>
	/// Opens the mail composer when mail is available; otherwise shows an alert built from two
	/// localized strings with an OK button.
	/// </summary>
	protected static void SendEmailIfPossible(string to, string subject, string body)
	{
		if (EtceteraBinding.isEmailAvailable())
		{
			EtceteraBinding.showMailComposer(to, subject, body, true);
		}
		else
		{
			string buttonTitle = GetString("bfgpromodashboard/text_unabletosend");
			string dialogText = GetString("bfgpromodashboard/text_notconfigured");

			EtceteraBinding.showAlertWithTitleMessageAndButton(buttonTitle, dialogText, "OK");
		}
	}

	public static void SendNewsletterRequest()
	{
		FlurryEvent("iSplash Newsletter");
	}

	/// <summary>
	/// Tokens are replaced in a fixed order: the URL template is completed first (short name,
	/// hyphenated name, app id) and only then put into the body, so the body gets the finished
	/// link. For example, a template ending in BFGRATING_APP_ID with app id 123 ends in 123 before
	/// it replaces TELL_A_FRIEND_URL. The mail is sent with an empty recipient.
	/// </summary>
	public static void SendFriendTell()
	{
		var appName = GetString(BFGRATING_APP_NAME);
		var appId = GetString(BFGRATING_APP_ID);

		var subject = GetString(TELL_A_FRIEND_SUBJECT);
		var body = GetString(TELL_A_FRIEND_BODY);
		
		var url = GetString(TELL_A_FRIEND_URL);
		var shortName = GetString(TELL_A_FRIEND_SHORT_NAME);
		var hyphName = GetString(TELL_A_FRIEND_HYPH_NAME);

		Debug.Log(appName + "\n" + appId + "\n" + subject + "\n" + body + "\n" + url + "\n" + shortName + "\n" + hyphName);


		subject = subject.Replace("BFGRATING_APP_NAME", appName);

		body = body.Replace("BFGRATING_APP_NAME", appName);
		url = url.Replace("TELL_A_FRIEND_SHORT_NAME", shortName);
		url = url.Replace("TELL_A_FRIEND_HYPH_NAME", hyphName);
		url = url.Replace("BFGRATING_APP_ID", appId);

		body = body.Replace("TELL_A_FRIEND_URL", url);

		SendEmailIfPossible(string.Empty, subject, body);
	}

	public static void ShowMoreGames()
	{
		FlurryEvent("Free Games");
	}

	/// <summary>
	/// Records a Support event, then opens the configured URL in a web view with an empty title;
	/// the web view call has no platform check.
	/// </summary>
	public static void ShowSupport()
	{
        Debug.Log("[Mobile Only] Showing support page");

		FlurryEvent("Support");
		string supportUrl = BFGLibSettings.SupportUrl;

		Debug.Log("Going to Android support page: " + supportUrl);
        EtceteraAndroid.showWebView(string.Empty, supportUrl);
	}

	public static void RatingOpportunity()
	{
		Debug.Log("[Mobile Only] Sending significant event to bfgRating...");


		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass bfgRatingClass = new AndroidJavaClass(kJavaClass))
			{
				bfgRatingClass.CallStatic("ratingOpportunity");
			}
		}
	}

	public static void RateGameImmediately()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass bfgRatingClass = new AndroidJavaClass(kJavaClass))
			{
				bfgRatingClass.CallStatic("rateGameImmediately");
			}
		}
	}

	/// <summary>
	/// Analytics hook shared by the menu methods above; it logs on every platform but passes the
	/// event name to the adapter only on Android.
	/// </summary>
	public static void FlurryEvent(string eventName)
	{
		Debug.Log("Android-only: Sending event to flurry...");

		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass bfgRatingClass = new AndroidJavaClass(kJavaClass))
			{
				bfgRatingClass.CallStatic("flurryEvent", eventName);
			}
		}
	}

	/// <summary>
	/// Returns early when ads are already showing or are disabled in BFGLibSettings.
	/// </summary>
	public static void ShowAds()
	{
        if (m_showingAds || BFGLibSettings.DisableAds)
            return;

		Debug.Log("Showing ads...");
        // Set before the platform check, so on other platforms the request is still recorded and a
        // later HideAds clears it.
        m_showingAds = true;

		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass bfgRatingClass = new AndroidJavaClass(kJavaClass))
			{
				bfgRatingClass.CallStatic("showAds");
			}
		}
	}

	/// <summary>
	/// Does nothing unless ShowAds set the flag, so HideAds without an earlier ShowAds never
	/// reaches the adapter.
	/// </summary>
	public static void HideAds()
	{
		if (!m_showingAds)
			return;

		Debug.Log("Hiding ads...");
		m_showingAds = false;

		if (Application.platform == RuntimePlatform.Android)
		{
			using (AndroidJavaClass bfgRatingClass = new AndroidJavaClass(kJavaClass))
			{
				bfgRatingClass.CallStatic("hideAds");
			}
		}
	}

	/// <summary>
	/// Logs and returns string.Empty for any key.
	/// </summary>
	public static string GetString(string key)
	{
		Debug.Log("iPhone-only: Getting string from BFGlib...");
		return string.Empty;
	}

	/// <summary>
	/// Always returns false, so AlreadyRated reads as false until its setter is given true.
	/// </summary>
	public static bool GetBool(string key)
	{
        Debug.Log("iPhone-only: Getting bool...");
		return false;
	}

	/// <summary>
	/// Only logs and does not store the value, so the rated flag lasts only as long as the cached
	/// field for this run.
	/// </summary>
	public static void SetBool(string key, bool value)
	{
        Debug.Log("iPhone-only: Setting bool...");
	}

	public static string GetCurrentLanguage()
	{
        Debug.Log("iPhone-only: Getting current language...");
		return string.Empty;
	}

	/// <summary>
	/// Opens the fixed privacy page in a web view with an empty title; ShowTermsOfUse does the same
	/// for the terms page.
	/// </summary>
	public static void ShowPrivacyPolicy()
	{
        Debug.Log("[Mobile Only] Going to privacy policy page: " + kPrivacyUrl);
        EtceteraAndroid.showWebView(string.Empty, kPrivacyUrl);
	}

	public static void ShowTermsOfUse()
	{
        Debug.Log("[Mobile Only] Going to terms of use page: " + kTermsUrl);
        EtceteraAndroid.showWebView(string.Empty, kTermsUrl);
	}

	/// <summary>
	/// The Log methods below only write a debug message; LogPurchaseSuccessful does not read its
	/// product ID.
	/// </summary>
	public static void LogMainMenuShown()
	{
		Debug.Log("iPhone-only: Logging Main Menu Shown event...");
	}

	public static void LogRateMainMenuCanceled()
	{
		Debug.Log("iPhone-only: Logging Rate Main Menu Canceled event...");
	}

	public static void LogRateButtonMainMenuTapped()
	{
		Debug.Log("iPhone-only: Logging Rate Button Main Menu Tapped event...");
	}

	public static void LogOptionsShown()
	{
		Debug.Log("iPhone-only: Logging Options Shown event...");
	}

	public static void LogPurchaseSuccessful(string productID)
	{
		Debug.Log("iPhone-only: Logging Purchase Successful event...");
	}

	public static void LogPurchaseMainMenuShown()
	{
		Debug.Log("iPhone-only: Logging Purchase Main Menu Shown event...");
	}

	public static void LogTellAFriendTapped()
	{
		Debug.Log("iPhone-only: Logging Tell a Friend Tapped event...");
	}

	public static void LogIAPBuyButtonTapped()
	{
		Debug.Log("iPhone-only: Logging IAP Buy Button event...");
	}

	public static void LogIAPRestoreButtonTapped()
	{
		Debug.Log("iPhone-only: Logging IAP Restore Button event...");
	}

	public static void LogIAPCloseButtonTapped()
	{
		Debug.Log("iPhone-only: Logging IAP Close Button event...");
	}

	/// <summary>
	/// The parameter is not read. Nothing happens while SkippableLockout.Active is set or when the
	/// mode is anything other than null or "ingame". Otherwise it calls the exit hook and then
	/// loads the title scene.
	/// </summary>
	public void ExitToTitleIfPossible(string ignoredParam)
	{
		if(!SkippableLockout.Active)
		{
			if (SystemGUI.GetCurrentMode() == null || SystemGUI.GetCurrentMode() == "ingame")
			{
				SystemGUI.OnExitToTitle();
				Node.LoadNode(SystemGUI.GetTitleSceneName());
			}
		}
	}
}
