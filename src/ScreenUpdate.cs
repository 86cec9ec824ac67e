using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Children are active only while this object's world y lies strictly inside Range, checked every
/// 0.2 s after a 1 s delay.
/// </summary>
public class ScreenUpdate : MonoBehaviour
{

    public Vector2 Range = new Vector2(-20,20);


	List<RectTransform> renderers = new List<RectTransform>();

    private bool oldState;

	void Start ()
	{
		GetComponentsInChildren(renderers);
		// GetComponentsInChildren includes this object itself, so it is removed and only children
		// get toggled.
		renderers.Remove (GetComponent<RectTransform> ());
		InvokeRepeating ("RendererUpdate", 1, 0.2f);

        // Passing true then false forces both branches. Children end up matching the current
        // position whatever their prior state, and oldState agrees with them. Children inactive at
        // Start are not collected and stay as their owner set them (a marker's unearned stars).
        UpdateState(true);
        oldState = UpdateState(false);
	}

	void RendererUpdate ()
	{
		oldState = UpdateState (oldState);
	}

	bool UpdateState (bool old)
	{
		Vector3 pos = transform.position;

		// A y exactly on a bound counts as outside.
		if (pos.y < Range.y && pos.y > Range.x && old == false)
		{
			renderers.ForEach ((RectTransform r) => {r.gameObject.SetActive (true);});
			return true;

		} else if ((pos.y >= Range.y || pos.y <= Range.x) && old == true){

			renderers.ForEach ((RectTransform r) => {r.gameObject.SetActive (false);});

			return false;
		}

		return old;
	}

 
}
