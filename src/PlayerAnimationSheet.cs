/*
 * Supplies the player's sprite-sheet clips as pixel rectangles to the inherited sheet animator and
 * selects among them by name, with Awake filling the tables and showing the still clip first.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAnimationSheet : SpriteAnimationSheet {
public Vector4[] still_anim;
public Vector4[] jump_anim;
public Vector4[] teleport_anim;
public Vector4[] climb_anim;

private bool looping;

public override void  Awake (){
	//Vector4( left, top, width, height)
	jump_anim = new [] { new Vector4(0, 0, 128, 256), new Vector4(128, 0, 128, 256), new Vector4(0, 256, 128, 256), new Vector4(128,256, 128, 256), new Vector4(256,0, 128, 256), new Vector4(256, 256, 128, 256), new Vector4(384, 0, 128, 256), new Vector4(384, 256, 128, 256), new Vector4(0, 512, 128, 256), new Vector4(0, 768, 128, 256), new Vector4(128, 512, 128, 256)};
	climb_anim = new [] {new Vector4(256, 512, 128, 256), new Vector4(128, 768, 128, 256), new Vector4(256, 768, 128, 256), new Vector4(384, 512, 128, 256), new Vector4(384, 768, 128, 256), new Vector4(512, 0, 128, 256), new Vector4(640,0, 128, 256), new Vector4(512, 256, 128, 256), new Vector4(768, 0, 128, 256), new Vector4(640, 256, 128, 256), new Vector4(512, 512, 128, 256)};
	// Teleport is one rectangle at half the width and height of the others.
	teleport_anim = new [] {new Vector4 (640, 256, 64, 128)};
	
	// Still reuses the first jump rectangle.
	still_anim = new [] {new Vector4 (0, 0, 128, 256) };
	current_anim = still_anim;
	current_anim_name = "still";
	
	//Set mirroring
	horizontal_mirror = true;
	vertical_mirror = true;
	
	UpdateAnimation();
}

/// <summary>
/// There is no land case here, so land matches nothing: like any unknown name it keeps the current
/// clip but resets anim_index and records the name.
/// </summary>
public override void  SetAnimation ( object  anim  ){
	if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(current_anim_name, anim)) return;

	if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(anim, "still")) {
		current_anim = still_anim;
		looping = true;
		frame_lapse = 1;
	}
	else {
		if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(anim, "jump")) {
			current_anim = jump_anim;
			looping = true;
			frame_lapse = 1;
		} else
			if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(anim, "teleport")) {
				current_anim = teleport_anim;
				looping = true;
				frame_lapse = 1;
			}
			 else
				if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(anim, "climb")) {
					current_anim = climb_anim;
					looping = true;
					frame_lapse = 1;
				}
	}

	// Reset after choosing so the new clip starts at its first rectangle; a repeat request never
	// reaches here, leaving playback uninterrupted.
	anim_index = 0;
	current_anim_name = (anim is string) ? (string)anim : (string)Boo.Lang.Runtime.RuntimeServices.Coerce(anim, typeof(string));
}
}
