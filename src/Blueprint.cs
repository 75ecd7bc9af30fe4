/*
 * Tints a placement preview green when valid and red otherwise, every frame. It is valid only when
 * inZone is set, no trigger colliders overlap it and overSelection is clear; other code sets those
 * flags.
 */
using UnityEngine;

public class Blueprint : MonoBehaviour
{
    public int colliding;
    public bool overSelection;
    Color invalid = new Color(1, 0, 0, .4f);
    Color valid = new Color(0, 1, 0, .4f);
    public bool inZone = true;

    public bool IsValid
    {
        get
        {
            return inZone && colliding == 0 && !overSelection;
        }
    }


    void Awake()
    {
        transform.rotation = Quaternion.identity;
    }
	// Update is called once per frame
	void Update ()
    {
        if (IsValid)
        {
            renderer.material.color = valid;
        }
        else
        {
            renderer.material.color = invalid;
        }
	}

    public void Init(Vector3 size)
    {
        transform.localScale = size*0.85f;
    }

    public void Reset()
    {
        colliding = 0;
        inZone = true;
        overSelection = false;

        if(transform != null)
        {
            // Reset clears every validity flag and then moves the preview to height 200.
            transform.position = new Vector3(0, 200, 0);
        }
    }

    void OnTriggerEnter()
    {
        ++colliding;
    }

    void OnTriggerExit()
    {
        --colliding;
        // The count is clamped so that an exit with no matching enter cannot leave it negative.
        if(colliding < 0)
        {
            colliding = 0;
        }
    }
}
