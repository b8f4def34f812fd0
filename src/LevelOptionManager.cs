/*
 * Turns taps or clicks on this object's collider into a brief scale pulse on one of the level
 * items it has spawned. InstanceLevel clones LevelItem at the origin and appends it to ChildObjs.
 * Update reads a number from the text mesh under the hit object and uses it as an index into that
 * list. While a pulse runs, the shared _buttonDown flag blocks further input, and the coroutine
 * clears it once both scale phases finish. Start sets ViewCamera from the nearest camera up the
 * parent chain, or from Camera.main, before Update casts rays from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelOptionManager : MonoBehaviour
{

    public Camera ViewCamera;
    public AudioClip ClickSound;

    /// <summary>
    /// Stays set for the whole press animation, so no second touch or click can start another pulse
    /// meanwhile.
    /// </summary>
    bool _buttonDown;

    public GameObject LevelItem;

    GameObject _targetObject;

    public float TargetScale = 1.1f;
    public float ScaleTime = 0.05f;

    public List<GameObject> ChildObjs = new List<GameObject>();



    void OnEnable()
    {
        // Deactivating the object stops its coroutines, so an interrupted press would leave this
        // flag set; clearing it here lets input work again.
        _buttonDown = false;
    }

	// Use this for initialization
	void  Start ()
	{
        if (ViewCamera == null)
        { // try to choose a camera
            Transform curr = this.transform;
            while (curr && curr.camera == null)
                curr = curr.parent;

            if (curr && curr.camera != null)
                ViewCamera = curr.camera;

            if (ViewCamera == null)
                ViewCamera = Camera.main;
        }

        if (ClickSound != null && audio == null)
        { // add an AudioSource only if required
            AudioSource auSource = gameObject.AddComponent<AudioSource>();
            auSource.playOnAwake = false;
        }

	}

    public void InstanceLevel()
    {
        if (LevelItem != null)
        {
            // Each clone's position in ChildObjs is what a parsed text-mesh number selects, so the
            // order of these calls decides which item pulses.
            ChildObjs.Add((GameObject)Instantiate(LevelItem, Vector3.zero, Quaternion.identity));
            
        }
        else{
            Debug.Log("have no LevelItem");
        }
    }

    void  PlaySound(AudioClip source)
    {
        if (audio != null && source)
        {
            audio.PlayOneShot(source);
        }
    }

    IEnumerator coScale(Vector3 defaultScale, float startScale, float endScale)
    {
        // remember starting time
        float t0 = Time.realtimeSinceStartup;
        
        Vector3 scale = defaultScale;
        
        // scale in `ScaleTime' seconds
        for (float dt = 0f; dt < ScaleTime; dt = Time.realtimeSinceStartup - t0)
        {
            // Uses real time, so the pulse keeps its speed even when Time.timeScale is zero. With
            // ScaleTime 0.05, TargetScale 1.1 and dt 0.025, t is 0.5 and the scale factor is 1.05.
            float t = Mathf.Clamp01(dt / ScaleTime);
            float scl = Mathf.Lerp(startScale, endScale, t);
            
            scale = defaultScale * scl;
            _targetObject.transform.localScale = scale;
            
            yield return 0;
        }
        
        // The loop can exit before t reaches 1, so the final scale is set exactly here.
        _targetObject.transform.localScale = defaultScale * endScale;
    }

    IEnumerator coHandleButtonPress(int fingerId, int levels)
    {
        // to prevent this button from reacting to multitouch
        _buttonDown = true;

        _targetObject = ChildObjs[levels];
        Vector3 defaultScale = _targetObject.transform.localScale;

        if (TargetScale != 1)
        { // scale down
            yield return StartCoroutine(coScale(defaultScale, 1, TargetScale));
            yield return StartCoroutine(coScale(defaultScale, TargetScale, 1));
        }   
        _buttonDown = false;
    }

	// Update is called once per frame
	void  Update ()
	{
        if (_buttonDown)
            return;

        bool buttonPressed = false;
        if (Input.multiTouchEnabled)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase != TouchPhase.Began)
                    continue;

                Ray ray = ViewCamera.ScreenPointToRay(touch.position);
                RaycastHit hit;
                // Tests only this object's own collider. The second ray stops 0.01 short of that
                // hit, so the collider itself does not count as something in the way.
                if (collider.Raycast(ray, out hit, 1e8f))
                {

                    // check if obtruded by another collider
                    if (!Physics.Raycast(ray, hit.distance - 1e-2f))
                    {
                        // The number shown by a tk2dTextMesh under the hit object is parsed as the
                        // ChildObjs index. int.Parse throws on non-numeric text, and the number
                        // must be a valid index into the list.
                        StartCoroutine(coHandleButtonPress(touch.fingerId,int.Parse( hit.transform.GetComponentInChildren<tk2dTextMesh>().text)));
                        buttonPressed = true;
                        // Only the first accepted touch starts a press, and the flag keeps the
                        // mouse check below from starting a second one in the same frame.
                        break;
                    }
                }
            }
        }

        if (!buttonPressed && Input.GetMouseButtonDown(0))
        {
            Ray ray = ViewCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (collider.Raycast(ray, out hit, 1e8f))
            {
                // check if obtruded by another collider
                if (!Physics.Raycast(ray, hit.distance - 1e-2f))
                {
                    StartCoroutine(coHandleButtonPress(-1,int.Parse(hit.transform.GetComponentInChildren<tk2dTextMesh>().text)));
                }
            }
        }
	}
}
