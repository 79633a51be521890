// Stand-in for the interstitial ad plug-in: this machine shows no ads, so it logs the request.
public static class AdsTest
{
	public static void _ShowAdmobIntertitial() => UnityEngine.Debug.Log("interstitial ad requested");
}
