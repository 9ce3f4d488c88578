/*
 * Starts the remove-ads purchase on click. The object destroys itself if ads are already disabled
 * at Start, or once AdsHelper raises AdsDisabled.
 */
using UnityEngine;

public class RemoveAdsButtonHandler : MonoBehaviour
{
	MenuButton _button;

	void Start()
	{
		if (!AdsHelper.IsAdsEnabled)
		{
			Destroy(gameObject);
			return;
		}
		_button = GetComponent<MenuButton>();
		_button.Click += Click;
		AdsHelper.AdsDisabled += AdsDisabled;
	}

	void Click(MenuButton button)
	{
		IAPHandler.PurchaseRemoveAds();
	}

	void AdsDisabled()
	{
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		if (_button != null)
		{
			_button.Click -= Click;
		}
		AdsHelper.AdsDisabled -= AdsDisabled;
	}
}
