/*
 * Animates a sprite by swapping the renderer's main texture through one of four texture arrays, on
 * a coroutine that Awake starts. SetAnimation picks the array, the looping flag and the per-frame
 * delay by name. It also mirrors the texture horizontally when the object sits left of x = 0. The
 * coroutine shows the current frame and advances. Past the last frame it either wraps or hands off
 * to AnimationEndReached, which holds the last frame or returns to "still".
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class BigBugAnimationScript : MonoBehaviour
{
	private int         current_frame;
    private Texture[]   current_anim;
    private string      current_anim_name;

    public Texture[]    still_anim;
    public Texture[]    openmouth_anim;
    public Texture[]    closemouth_anim;
    public Texture[]    chomp_anim;
    private bool        looping;
    private float       frame_lapse;

    public virtual void Awake()
    {
        SetAnimation("still");
        StartCoroutine(UpdateAnimation());
    }

    public virtual void SetAnimation(object anim)
    {
        // Asking for the animation already playing is ignored, so the frame counter is not rewound
        // mid-play.
        if (object.Equals(current_anim_name, anim)) { return; }

        current_frame = 0;

        switch (anim)
        {
            case "still":
                current_anim = still_anim;
                looping = true;
                frame_lapse = 1f;
                break;

            case "openmouth":
                current_anim = openmouth_anim;
                looping = false;
                frame_lapse = 1f;
                break;

            case "closemouth":
                current_anim = closemouth_anim;
                looping = false;
                frame_lapse = 1f;
                break;

            case "chomp":
                current_anim = chomp_anim;
                looping = false;
                frame_lapse = 2f;
                break;
        }

        // string.Concat gives the argument's string form. A name that matched no case still
        // becomes current here, while the previous frames stay in use from frame 0.
        this.current_anim_name = string.Concat(anim);

        // A negative x scale on the main texture mirrors it, so a bug left of the origin faces the
        // other way.
        if (transform.position.x < 0)
        {
            renderer.material.SetTextureScale("_MainTex", new Vector2(-1, 1));
        }
        else
        {
            renderer.material.SetTextureScale("_MainTex", new Vector2(1, 1));
        }
    }

    public virtual void AnimationEndReached()
    {
        if (this.current_anim == this.openmouth_anim)
        {
            // Stepping back one frame makes the coroutine show the last frame again on every tick,
            // which holds the mouth open until another animation is set.
            current_frame--;
        }
        else if (this.current_anim == this.closemouth_anim)
        {
            SetAnimation("still");
        }
        else if (this.current_anim == this.chomp_anim)
        {
            SetAnimation("still");
            current_frame = 7;
        }
    }

    public virtual IEnumerator UpdateAnimation()
    {
        while (true)
        {
            if (current_frame > (current_anim.Length - 1))
            {
                if (looping)
                {
                    current_frame = 0;
                }
                else
                {
                    AnimationEndReached();
                }
            }

            renderer.material.mainTexture = current_anim[current_frame];
            current_frame = (current_frame + 1);

            // The wait is frame_lapse times the last frame's duration, so "chomp" with 2 waits
            // about two frames per image, e.g. 2 × 0.016 s ≈ 0.033 s.
            yield return new WaitForSeconds((frame_lapse * Time.deltaTime));
        }
    }

    public virtual void Main()
    {
    }
}
