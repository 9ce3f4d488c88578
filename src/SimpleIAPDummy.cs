/*
 * Answers every load, purchase and restore request at once with the matching failure callback, so
 * callers always take the failure path.
 */
using UnityEngine;

public class SimpleIAPDummy : SimpleIAP
{
	public SimpleIAPDummy()
	{
	}
	
	private void Awake() {
		Debug.Log("SimpleIAP Unity: Dummy object created.");
	}
	
	protected override void DoLoadProducts() {
		// Tell the Unity layer that loading the products failed.
		OnLoadProductsFailed(string.Empty);
	}
	
	protected override void DoPurchaseProduct(string productID) {
		OnPurchaseProductFailed(productID);
	}
	
	protected override void DoRestorePurchases() {
		OnRestorePurchasesFailed(string.Empty);
	}
}
