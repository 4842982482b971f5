/// <summary>
/// Kinds of Tapjoy views: offer wall, full-screen ad, or video ad.
/// </summary>
public enum TapjoyViewType
{
	OFFERWALL,
	FULL_SCREEN_AD,
	VIDEO_AD
}
