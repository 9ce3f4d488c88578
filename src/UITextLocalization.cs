/*
 * Fills the Text label from Localization by stringKey, in Awake if lookup is ready, else once in
 * Start; an uninitialized system leaves "NULL".
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextLocalization : MonoBehaviour {

	public string stringKey = string.Empty;

	private Text label;
	private bool isTextSet = false;
	
	void Awake ()
	{
		label = GetComponent<Text>();
		if(Localization.IsInitialized) {
			label.text = Localization.GetString(stringKey);	
			isTextSet = true;
		}
	}
	
	void Start () {
		if(isTextSet == false) {
			label.text = Localization.GetString(stringKey);	
			isTextSet = true;
		}	
	}
}
