/*
 * Collects every ASCII digit of text in order and parses them as one int: "a1b22" gives 122, and
 * text with no digits gives 0.
 */
using UnityEngine;

public class StringUntil {
	public static int GetNumber(string text){
		
		int number = 0;
		string _value = null;
		char _temp;
		for (int i = 0; i < text.Length; i++) {
			_temp = text[i];
			if (_temp > 47 && _temp < 58) {
				_value += _temp;
			}
		}
		
		
		if (_value != null) {
			number = (int.Parse (_value));
		}
		return number;
	}
}
