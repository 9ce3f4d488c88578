/*
 * Calls IAPHandler.RestorePurchases on each click of the sibling MenuButton, and unsubscribes on
 * destroy.
 */
using UnityEngine;

public class RestorePurchasesButtonHandler : MonoBehaviour
{

	MenuButton _button;

	void Start()
	{
		_button = GetComponent<MenuButton>();
		_button.Click += Click;
	}

	void Click(MenuButton button)
	{
		IAPHandler.RestorePurchases();
	}

	void OnDestroy()
	{
		if (_button != null)
		{
			_button.Click -= Click;
		}
	}
}
