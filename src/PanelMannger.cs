using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Looks after one panel. It sits on an always-active object and registers under that object's name.
/// mainPanel is the panel shown; childObjs are its parts, at the indices the scripts use.
/// </summary>
public class PanelMannger : MonoBehaviour {
	static Dictionary<string, PanelMannger> _panels = new Dictionary<string, PanelMannger>();
	public GameObject mainPanel;
	public List<GameObject> childObjs = new List<GameObject>();
	/// <summary>Called when the scale-in of Excute ends.</summary>
	public GameEventManager.GameEvent scaleOnCompelete;
	public float ScaleTime = 0.3f;
	Vector3 _scale;
	bool _scaling;

	void Awake () {
		_panels[gameObject.name] = this;
		_scale = mainPanel.transform.localScale;
	}

	public static PanelMannger GetPanelManager(string name){
		return _panels[name];
	}

	/// <summary>
	/// Shows mainPanel with a short scale-in (from a little larger, so that nothing on it comes closer), then calls scaleOnCompelete.
	/// </summary>
	public void Excute(){
		Stop();
		mainPanel.SetActive(true);
		_scaling = true;
		StartCoroutine("ScaleIn");
	}

	/// <summary>
	/// Stops a running scale-in, so that its scaleOnCompelete does not fire.
	/// </summary>
	public void Stop(){
		StopAllCoroutines();
		if (_scaling) {
			mainPanel.transform.localScale = _scale;
			_scaling = false;
		}
	}

	IEnumerator ScaleIn(){
		for (float time = 0; time < ScaleTime; time += Time.deltaTime) {
			mainPanel.transform.localScale = _scale * (1.2f - 0.2f * time / ScaleTime);
			yield return null;
		}
		mainPanel.transform.localScale = _scale;
		_scaling = false;
		if (scaleOnCompelete != null)
			scaleOnCompelete();
	}
}
