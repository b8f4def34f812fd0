using UnityEngine;

public class ColorFade : MonoBehaviour {
	tk2dTextMesh _textMesh;
	bool _able;
	bool _turnA;
	Color _ctemp;
	void Awake () {
		_textMesh = GetComponent<tk2dTextMesh>();
		_ctemp = _textMesh.color;
		_able = true;
	}
	/// <summary>
	/// Alpha pulses between about 0.3 and 1 in 0.02 steps per frame, so the pulse speed depends on
	/// frame rate.
	/// </summary>
	void Update () {
		if (_able){
		if (_textMesh.color.a>0.3f && _turnA){
			_ctemp.a = _textMesh.color.a;
			_ctemp.a-=0.02f;
			_textMesh.color = _ctemp;
		}else{
			_turnA = false;
		}
		if (_textMesh.color.a<0.99f && !_turnA){
			_ctemp.a = _textMesh.color.a;
			_ctemp.a+=0.02f;
			_textMesh.color = _ctemp;
		}else{
			_turnA = true;
		}
		}

	}
}
