/*
 * Holds a list of colour themes with an index selecting one; setting a different index raises
 * Changed with the theme it now resolves to.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ThemeHandler : MonoBehaviour
{
	public event System.Action<Theme> Changed;

	public List<Theme> Themes = new List<Theme>();

	private int _themeIndex;
	public int ThemeIndex
	{
		get
		{
			return _themeIndex;
		}

		set
		{
			if (_themeIndex == value) return;

			_themeIndex = value;
			OnChanged();
		}
	}

	public Theme CurrentTheme
	{
		get
		{
			// The modulo wraps indexes past the end. Example: 3 themes and index 4 give theme 1.
			return Themes[_themeIndex % Themes.Count];
		}
	}

	void Start()
	{
		// Writes the field directly, so no Changed event fires at start.
		_themeIndex = 0;
	}

	private void OnChanged()
	{
		var theme = CurrentTheme;

		if (Changed != null)
		{
			Changed(theme);
		}
	}

	[Serializable]
	public class Theme
	{
		public Color Color1 = Color.gray;
		public Color Color2 = Color.white;
		public Color Color3 = Color.black;
		public Color Color4 = Color.black;
	}
}
