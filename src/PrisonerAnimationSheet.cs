/*
 * Runs a prisoner's sprite animation, a single 23-frame "move" cycle that is mirrored by screen
 * side. Awake fills the frame table, clears the current name so the first SetAnimation is not
 * skipped, and then shows the first frame.
 */
using UnityEngine;

[System.Serializable]
public class PrisonerAnimationSheet : SpriteAnimationSheet {
    /// <summary>
    /// One entry per frame; SetAnimation hands this array to the base class through current_anim.
    /// </summary>
    public Vector4[] move_anim;



	public override void  Awake (){
		move_anim = new Vector4[23] ;
		move_anim[0] = new Vector4(0,0,256,128);

		move_anim[1] = new Vector4(0,128,256,128);

		move_anim[2] = new Vector4(256,0,256,128);

		move_anim[3] = new Vector4(256,128,256,128);

		move_anim[4] = new Vector4(0,256,256,128);

		move_anim[5] = new Vector4(0,384,256,128);

		move_anim[6] = new Vector4(256,256,256,128);

		move_anim[7] = new Vector4(256,384,256,128);

		move_anim[8] = new Vector4(512,0,256,128);

		move_anim[9] = new Vector4(512,128,256,128);

		move_anim[10] = new Vector4(768,0,256,128);

		move_anim[11] = new Vector4(512,256,256,128);

		move_anim[12] = new Vector4(768,128,256,128);

		move_anim[13] = new Vector4(512,384,256,128);

		move_anim[14] = new Vector4(768,256,256,128);

		move_anim[15] = new Vector4(768,384,256,128);

		move_anim[16] = new Vector4(0,512,256,128);

		move_anim[17] = new Vector4(0,640,256,128);

		move_anim[18] = new Vector4(256,512,256,128);

		move_anim[19] = new Vector4(0,768,256,128);

		move_anim[20] = new Vector4(256,640,256,128);

		move_anim[21] = new Vector4(256,768,256,128);

		move_anim[22] = new Vector4(512,512,256,128);
		
		
		
		
		
		
		
		// Cleared so the same-name check in SetAnimation cannot return early on the first call.
		current_anim_name="";
		SetAnimation("move");
		UpdateAnimation();
	}

	public override void  SetAnimation ( object anim  ){
		float[] animation_lengths=new float[] {5}	;
		
		// Asking again for the animation that is already playing changes nothing, so the cycle is
		// not restarted.
		if( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(current_anim_name, anim) )
			return;
		
		if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(anim, "move"))
		{
			current_anim = move_anim;
			// The lone length entry gives every move frame a lapse of 5.
			frame_lapse=(int) animation_lengths[0];
		}
		
		current_anim_name= (anim is string) ? (string)anim : (string)Boo.Lang.Runtime.RuntimeServices.Coerce(anim, typeof(string));
		
		// Mirroring is chosen only when an animation is set: prisoners on the left half are
		// flipped vertically.
		if(transform.position.x < 0)
		{
			HorizontalMirror(false);
			VerticalMirror(true);
		}
		else
		{
			HorizontalMirror(false);
			VerticalMirror(false);
		}
	}
}
