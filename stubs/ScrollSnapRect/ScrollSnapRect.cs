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

	void SetPage(int page)
	{
		SoldiersManager.instance.currentPageInHiringScreen = Mathf.Clamp(page, 0, content.childCount - 1);
	}
}
