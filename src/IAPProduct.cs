/*
 * Holds one product's ID, title, description, price text and type, and turns it into or back from
 * one string of five fields joined by "<;>"; GetAsSerializedString writes the fields in the order
 * CreateFromSerializedString reads them.
 */
using UnityEngine;

public class IAPProduct
{
	public string ID;
	public string Title;
	public string Description;
	public string Price;
	public IAPProductType Type;
	
	public IAPProduct(string id, IAPProductType type) {
		ID = id;
		Type = type;
		
		// Text fields show "?" until they are filled in.
		Title = "?";
		Description = "?";
		Price = "?";
	}
	
	public static IAPProduct CreateFromSerializedString(string serializedProductData) {
		string[] data = serializedProductData.Split(new string[] { "<;>" }, System.StringSplitOptions.None);
		// Any count other than five returns null, including when a field itself holds "<;>".
		if(data.Length != 5) {
			return null;
		}
		
		IAPProduct product = new IAPProduct("null", IAPProductType.NonConsumable);
		product.ID = data[0];
		product.Title = data[1];
		product.Description = data[2];
		product.Price = data[3];
		
		// A type code other than "0" or "1" leaves the type Unknown.
		IAPProductType type = IAPProductType.Unknown;
		if(data[4] == "0") {
			type = IAPProductType.NonConsumable;
		}
		else if(data[4] == "1") {
			type = IAPProductType.Consumable;
		}
		else if(data[4] == "2") {
			type = IAPProductType.Unknown;
		}
		
		product.Type = type;
		
		return product;
	}
	
	public string GetAsSerializedString() {
		string serializedString = string.Empty;
		
		serializedString += ID + "<;>";
		serializedString += Title + "<;>";
		serializedString += Description + "<;>";
		serializedString += Price + "<;>";
		
		string serializedType = "2";
		switch(Type) {
		case IAPProductType.NonConsumable:
			serializedType = "0";
			break;
			
		case IAPProductType.Consumable:
			serializedType = "1";
			break;
			
		case IAPProductType.Unknown:
			serializedType = "2";
			break;
			
		default:
			break;
		}
		
		serializedString += serializedType;
		
		return serializedString;
	}
}
