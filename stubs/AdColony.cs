// Stand-in for the AdColony ad service. No ad is shown: a video of a configured zone "plays" at
// once and rewards the currency and amount set in s_szCurrencyName and s_CurrencyAmount.
using System.Collections.Generic;

public class AdColony
{
    public delegate void VideoFinishedDelegate(bool adWasShown);
    public delegate void V4VCResultDelegate(bool success, string name, int amount);

    public static VideoFinishedDelegate OnVideoFinished;
    public static V4VCResultDelegate OnV4VCResult;

    // The reward a zone gives, as set on the service's side; the same for every zone here.
    public static string s_szCurrencyName = "X-Ray Bucks";
    public static int s_CurrencyAmount = 250;

    private static List<string> s_lZoneIds = new List<string>();

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        s_lZoneIds = new List<string>(zoneIds);
    }

    public static bool IsV4VCAvailable(string zoneId)
    {
        return s_lZoneIds.Contains(zoneId);
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return s_lZoneIds.Contains(zoneId);
    }

    public static void OfferV4VC(bool postPopup, string zoneId)
    {
        PlayVideo(zoneId);
    }

    public static void ShowV4VC(bool postPopup, string zoneId)
    {
        PlayVideo(zoneId);
    }

    private static void PlayVideo(string zoneId)
    {
        if (!s_lZoneIds.Contains(zoneId))
        {
            return;
        }
        if (OnV4VCResult != null)
        {
            OnV4VCResult(true, s_szCurrencyName, s_CurrencyAmount);
        }
        if (OnVideoFinished != null)
        {
            OnVideoFinished(true);
        }
    }
}
