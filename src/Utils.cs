/*
 * Formats an integer with a space between each group of three digits, building the string from the
 * right.
 */
using UnityEngine;

public class Utils
{
	public static string IntToStringWithThousandSeparator( int number )
	{
		string digits = number.ToString();
		string result = string.Empty;

		for( int i = digits.Length - 1, count = 0; i >= 0; --i, ++count )
		{
			// Example: -1234567 gives "-1 234 567"; for -123 the minus sign falls at a count of 3
			// but gets no separator, so the result is "-123".
			string separator = ( count != 0 && count % 3 == 0 && digits[ i ] != '-' ) ? " " : string.Empty;
			result = digits[ i ] + separator + result;
		}

		return result;
	}
}
