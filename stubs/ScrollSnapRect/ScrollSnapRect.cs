// Stand-in for the ScrollSnapRect swipe pager, as the game's copy used it: pages the hiring screen through SoldiersManager's current page.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
	/// <summary>The pages are the children of this object.</summary>
	public Transform content;

	// The current page is SoldiersManager's, which the game sets before it opens the screen: the pager starts there.

	public void NextScreen()
	{
		SetPage(SoldiersManager.instance.currentPageInHiringScreen + 1);
	}

	public void PreviousScreen()
	{
		SetPage(SoldiersManager.instance.currentPageInHiringScreen - 1);
	}

	// At the end of the scroll the page's card gets its full refresh, and the highlight follows the page as the tab's handler sets it.
	void SetPage(int page)
	{
		int current = SoldiersManager.instance.currentPageInHiringScreen = Mathf.Clamp(page, 0, content.childCount - 1);
		SoldierHiringMenuItem card = content.GetChild(current).GetComponent<SoldierHiringMenuItem>();
		if (card == null)
		{
			LeaderUpgradeScreen.instance.HighLightAbility(current);
			return;
		}
		card.UpdateAllValues();
		SlotManager.instance.UnHighLightSlot();
		SlotManager.instance.HighlightSlot(SoldiersManager.instance.MapCurrentPageToSoldierId(current));
	}
}
