/// <summary>
/// Classifies an in-app purchase product as non-consumable, consumable or unknown.
/// </summary>
public enum IAPProductType
{
	NonConsumable,
	Consumable,
	Unknown
}
