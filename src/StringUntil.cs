using UnityEngine;

public class StringUntil {
	public static int GetNumber(string text){
		
		string _text = text;
		int time_second = 0;
		string _value = null;
		char _temp;
		for (int i = 0; i < _text.Length; i++) {
			_temp = _text[i];
			if (_temp > 47 && _temp < 58) {
				_value += _temp;
			}
		}
		
		
		if (_value != null) {
			time_second = (int.Parse (_value));
		}
		return time_second;
	}
}
