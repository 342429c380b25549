using UnityEngine;

public class InGamePanel : MonoBehaviour {

	public GameObject offersButton;

	// Its OnClick is OffersManager.ShowApplableOffer, which shows the pack this check picked.
	void Start()
	{
		if (OffersManager.instance.CanShowOffer () && OffersManager.instance.IsAnyOfferApplicable ()) {
			offersButton.SetActive (true);
		} else {
			offersButton.SetActive (false);
		}
	}

	public void RemoveOffersButton()
	{
		offersButton.SetActive (false);
	}
}
