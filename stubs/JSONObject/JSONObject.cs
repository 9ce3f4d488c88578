// Stand-in for the JSONObject library: parses JSON text (objects of strings, nested objects) with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// A parsed JSON value. An object lists its keys in file order (a repeated key is listed twice)
/// with a child per key; a string keeps its value in str. Other values have neither.
/// </summary>
public class JSONObject
{
	public List<string> keys;
	public string str;

	private List<JSONObject> _values;


	public static JSONObject Create( string text )
	{
		using( JsonDocument document = JsonDocument.Parse( text ) )
		{
			return FromElement( document.RootElement );
		}
	}


	/// <summary>
	/// The child under key (the first one if the key repeats), or null.
	/// </summary>
	public JSONObject this[ string key ]
	{
		get
		{
			int index = ( keys != null ) ? keys.IndexOf( key ) : -1;
			return ( index >= 0 ) ? _values[ index ] : null;
		}
	}


	private static JSONObject FromElement( JsonElement element )
	{
		JSONObject json = new JSONObject();

		if( element.ValueKind == JsonValueKind.String )
		{
			json.str = element.GetString();
		}
		else if( element.ValueKind == JsonValueKind.Object )
		{
			json.keys = new List<string>();
			json._values = new List<JSONObject>();
			foreach( JsonProperty property in element.EnumerateObject() )
			{
				json.keys.Add( property.Name );
				json._values.Add( FromElement( property.Value ) );
			}
		}

		return json;
	}
}
