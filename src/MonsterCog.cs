/*
 * Opens a child bug's mouth when the mouse enters the trigger and closes it when the mouse leaves.
 * It tracks "still" or "openmouth" in its own state string.
 */
using System;
using UnityEngine;

[Serializable]
public class MonsterCog : MonoBehaviour
{
	private float                   gear_size;
    private GameObject              smog;
    private GameObject              mouse;
    private string                  state;
    private BigBugAnimationScript   animation_script;

    public virtual void Awake()
    {
        smog                    = GlobalInstances.instance.smog;
        mouse            = GlobalInstances.instance.mouse;
        state            = "still";
        // The animation script is looked up once, on this object or its children.
        animation_script = (BigBugAnimationScript)GetComponentInChildren(typeof(BigBugAnimationScript));
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // The mouse coming in opens the mouth, which holds on its last frame until it leaves.
        if (state == "still" && other.gameObject == mouse)
        {
            state = "openmouth";
            animation_script.SetAnimation("openmouth");
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (state == "openmouth" && other.gameObject == mouse)
        {
            state = "still";
            // state goes back to "still" at once while "closemouth" plays, and the bug animation
            // returns to "still" when that ends, so the mouse can reopen the mouth right away.
            animation_script.SetAnimation("closemouth");
        }
    }


    public virtual void Main()
    {
    }
}
