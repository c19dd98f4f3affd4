/*
 * Plays flipbook animations by swapping the renderer's main texture, choosing clips by name
 * through SetAnimation. Awake selects still and starts UpdateAnimation, which advances
 * current_frame each tick and, past a clip's end, wraps it or calls AnimationEndReached.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MouseAnimationScript : MonoBehaviour {
public Texture[] still_anim;
public Texture[] jump_anim;
public Texture[] land_anim;
public Texture[] teleport_anim;
public Texture[] climb_anim;

private int current_frame;
private Texture[] current_anim;
private string current_anim_name;
private bool looping;
private float frame_lapse;

public virtual void  Awake (){
	SetAnimation("still");
	StartCoroutine(UpdateAnimation());
}

/// <summary>
/// Requesting the active clip returns early, keeping the frame. An unknown name keeps current_anim
/// but resets the frame. Jump and climb set scale 2 and 3; other clips leave it.
/// </summary>
public virtual void  SetAnimation ( object  anim  ){
	if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(current_anim_name, anim)) return;
		
	current_frame = 0;
		if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(anim, "still"))
		{
			current_anim = still_anim;
			looping = true;
			frame_lapse = 1;
		}
		else
		{
			if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(anim, "jump"))
			{
				current_anim = jump_anim;
				transform.localScale = new Vector3(2, 2, 2);
				looping = true;
				frame_lapse = 1;
			}
			else
			{
				if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(anim, "land"))
				{
					current_anim = land_anim;
					looping = false;
					frame_lapse = 1;
				}
				else
				{
					if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(anim, "teleport"))
					{
						current_anim = teleport_anim;
						looping = true;
						frame_lapse = 1;
					}
					else if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(anim, "climb")) {
						current_anim = climb_anim;
						transform.localScale = new Vector3(3, 3, 3);
						looping = true;
						frame_lapse = 1;
					}
				}
			}
		}
	current_anim_name = (anim is string) ? (string)anim : (string)Boo.Lang.Runtime.RuntimeServices.Coerce(anim, typeof(string));
}

/// <summary>
/// Reached only by non-looping clips; for land, still resets current_frame to 0 before drawing, so
/// a 4-texture land clip shows 1, 2, 3, then still_anim[0].
/// </summary>
public virtual void  AnimationEndReached (){
	if(Boo.Lang.Runtime.RuntimeServices.op_Equality(current_anim, jump_anim))
		current_frame--;
	else
		if(Boo.Lang.Runtime.RuntimeServices.op_Equality(current_anim, land_anim))
			SetAnimation("still");
}

public virtual IEnumerator UpdateAnimation (){
	while(true){
		current_frame += 1;
		if(current_frame > current_anim.Length - 1)
		if(looping)
		current_frame = 0;
		else
		AnimationEndReached();
		renderer.material.mainTexture = current_anim[current_frame];
		// With frame_lapse 1 the wait equals one frame's deltaTime, so roughly one texture per
		// rendered frame.
		yield return new WaitForSeconds(frame_lapse*Time.deltaTime);
	}
}

public virtual void  Main (){}
}
