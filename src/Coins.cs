/*
 * Keeps the coin balance and a separate tally of collected coins in PlayerPrefs; the balance
 * setter skips writing an unchanged value, so Changed fires only on a real change.
 */
using UnityEngine;
using System;

public class Coins
{
	private const string CoinsSaveKey = "CNSAMT1039576830210";
	private const string TOTAL_SINGLE_COLLECTED_AMOUNT_KEY = "CNSCLCTAMT-SNGLE50934827";

	public static int Value
	{
		get { return PlayerPrefs.GetInt( CoinsSaveKey, 0 ); }
		set { if( Value == value ) return;
			PlayerPrefs.SetInt( CoinsSaveKey, value );
			OnChanged();
		}
	}

	public static int TotalSingleCoinsCollected
	{
		get { return PlayerPrefs.GetInt( TOTAL_SINGLE_COLLECTED_AMOUNT_KEY, 0 ); }
		set { PlayerPrefs.SetInt( TOTAL_SINGLE_COLLECTED_AMOUNT_KEY, value ); }
	}


	public static event Action Changed;

	
	private static void OnChanged()
	{
		if( Changed != null )
		{
			Changed();
		}
	}
}
