/*
 * Writes a theme color into a field or property of a sibling component chosen by class name and
 * member name through reflection. Start resolves the member, applies the current theme color at
 * once and subscribes to ThemeHandler.Changed. Later theme changes tween the Color property over
 * 0.2 seconds through Go, whose setter writes the member each step. OnDestroy kills those tweens
 * and unsubscribes.
 */
using UnityEngine;
using System.Reflection;

public class ThemeObjectColorer : MonoBehaviour
{
	public enum ThemeColor
	{
		Color1,
		Color2,
		Color3,
		Color4
	}

	public ThemeHandler ThemeHandler;

	public string ComponentClassName;
	public string FieldOrPropertyName;
	public ThemeColor TargetThemeColor;

	private object _component;
	private FieldInfo _fieldInfo;
	private PropertyInfo _propertyInfo;

	private Color _color = Color.white;
	/// <summary>
	/// The setter writes through the field if one was found, else the property; with neither it
	/// only stores the value.
	/// </summary>
	public Color Color { get { return _color; } set { _color = value;
			if( _fieldInfo != null ){ _fieldInfo.SetValue( _component, _color ); }
			else if( _propertyInfo != null ){ _propertyInfo.SetValue( _component, _color, null ); }
		}
	}


	void Start()
	{
		// Get component by name.
		_component = GetComponent( ComponentClassName );

		if( _component != null )
		{
			// Get field or property by name.
			_fieldInfo = _component.GetType().GetField( FieldOrPropertyName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic );
			if( _fieldInfo == null )
			{
				_propertyInfo = _component.GetType().GetProperty( FieldOrPropertyName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic );
			}
		}

		if( _component == null || ( _fieldInfo == null && _propertyInfo == null ) )
		{
			Debug.Log( "ThemeObjectColorer could not find filed or property with name: " + FieldOrPropertyName + " (Sent from " + name + ")" );
		}

		// The first color is set directly, without a tween.
		Color = GetTargetColor( ThemeHandler.CurrentTheme );

		ThemeHandler.Changed += ThemeColorsChanged;
	}
	
	private Color GetTargetColor( ThemeHandler.Theme theme )
	{
		switch( TargetThemeColor )
		{
		case ThemeColor.Color1: return theme.Color1;
		case ThemeColor.Color2: return theme.Color2;
		case ThemeColor.Color3: return theme.Color3;
		case ThemeColor.Color4: return theme.Color4;
		}

		return Color.white;
	}

	private void ThemeColorsChanged( ThemeHandler.Theme theme )
	{
		if( _fieldInfo != null || _propertyInfo != null )
		{
			Color themeColor = GetTargetColor( theme );

			// Killing running tweens first makes a quick second theme change restart from the
			// current color instead of two tweens competing.
			Go.killAllTweensWithTarget( this );
			// The tween looks up the Color property by name, so renaming it breaks theme
			// transitions.
			Go.to( this, 0.2f, new GoTweenConfig().colorProp( "Color", themeColor ) );
		}
	}

	void OnDestroy()
	{
		Go.killAllTweensWithTarget( this );

		ThemeHandler.Changed -= ThemeColorsChanged;
	}
}
