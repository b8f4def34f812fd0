// Stand-in for the 2D Toolkit (tk2d) plug-in: sprites and text meshes keep what a renderer would draw,
// the sprite animator plays a named clip for a fixed short time, and the button sends its message.
using System;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public Color color = Color.white;
	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class tk2dSpriteAnimationClip
{
	public string name;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>How long every clip plays, in seconds.</summary>
	public const float ClipTime = 0.25f;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	string _clip;
	float _left;

	public void Play(string name) { _clip = name; _left = ClipTime; }

	void Update()
	{
		if (_clip == null) return;
		_left -= Time.deltaTime;
		if (_left > 1e-4f) return;
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { name = _clip };
		_clip = null;
		if (AnimationCompleted != null) AnimationCompleted(this, clip);
	}
}

/// <summary>A press released over its collider, with nothing in front of it, sends messageName to targetObject.</summary>
public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";
	bool _pressed;

	void OnDisable() { _pressed = false; }

	void Update()
	{
		if (Input.GetMouseButtonDown(0)) _pressed = Over();
		if (!Input.GetMouseButtonUp(0)) return;
		bool click = _pressed && Over();
		_pressed = false;
		if (click && targetObject != null) targetObject.SendMessage(messageName);
	}

	bool Over()
	{
		Camera cam = Camera.main;
		RaycastHit hit;
		if (cam == null || collider == null) return false;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		return collider.Raycast(ray, out hit, 1e8f) && !Physics.Raycast(ray, hit.distance - 1e-2f);
	}
}
