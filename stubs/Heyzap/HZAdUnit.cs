// Stand-in for the Heyzap ad network SDK: one kind of full-screen ad (interstitial or rewarded video),
// as HZInterstitialAd and HZIncentivizedAd serve it; answers reach the listener at once.
using System;
using UnityEngine;

namespace Heyzap
{
	/// <summary>
	/// Fetch makes an ad available; Show uses it up and answers its states in turn, or "failed" when
	/// there is none.
	/// </summary>
	internal sealed class HZAdUnit
	{
		private const string TAG = "default";

		private readonly string _kind;
		private readonly string[] _showStates;
		private Action<string, string> _listener;
		private bool _available;

		public HZAdUnit( string kind, params string[] showStates )
		{
			_kind = kind;
			_showStates = showStates;
		}

		public bool Available { get { return _available; } }

		public void SetListener( Action<string, string> listener )
		{
			_listener = listener;
		}

		public void Fetch()
		{
			Debug.Log( "Heyzap: " + _kind + " fetch" );
			_available = true;
			Notify( "available" );
		}

		public void Show()
		{
			Debug.Log( "Heyzap: " + _kind + " show" );
			if( !_available )
			{
				Notify( "failed" );
				return;
			}

			_available = false;
			foreach( string state in _showStates )
			{
				Notify( state );
			}
		}

		private void Notify( string adState )
		{
			if( _listener != null )
			{
				_listener( adState, TAG );
			}
		}
	}
}
