// Stand-in for the external cross-promotion plug-in: says whether a promo is shown, and closes it.
public class CrossPromotion
{
	public static CrossPromotion Instance = new CrossPromotion();

	/// <summary>True while a promo is on screen; nothing shows one unless it sets this.</summary>
	public bool isPromoShown;

	public bool IsCrossPromotionAdIsBeingShown()
	{
		return isPromoShown;
	}

	public void ClosePromo()
	{
		isPromoShown = false;
	}
}
