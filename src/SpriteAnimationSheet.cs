/*
 * Plays sprite-sheet animations by rewriting the material's texture offset and scale. Each entry
 * in current_anim is a frame rectangle in pixels (x, y, width, height). UpdateAnimation steps
 * through the entries, wrapping to 0, and schedules itself again. current_anim and sprite_sheet
 * must be set before its first call, since SetAnimation does nothing here.
 */
using UnityEngine;

[System.Serializable]
public class SpriteAnimationSheet : MonoBehaviour {

	public Texture sprite_sheet;
	
	protected string current_anim_name;
	protected Vector4[] current_anim;
	protected bool horizontal_mirror;
	protected bool vertical_mirror;
	
	protected int frame_lapse;
	protected int anim_index;
	
	public virtual void Awake () 
	{
		anim_index = 0;
	}
	
	// Updates object current animation horizontal mirror
	public virtual void HorizontalMirror( bool mirror )
	{
		horizontal_mirror = mirror;
	}
	
	// Updates object current animation vertical mirror
	public virtual void VerticalMirror( bool mirror )
	{
		vertical_mirror = mirror;	
	}
	
	// Subclasses choose their frames by animation name
	public virtual void SetAnimation( object anim )
	{
	}
	
	public virtual int GetCurrentFrame()
	{
		return anim_index;
	}
		
	// Changes texture coords
	public virtual void UpdateAnimation()
	{		
		anim_index++;
		if(anim_index>current_anim.Length-1)
			anim_index = 0;
		
		// x' = x/texture_size_x, y' = y/texture_size_y	
			float p_width = current_anim[anim_index].z/sprite_sheet.width;
			float p_height = current_anim[anim_index].w/sprite_sheet.height;
			float p_x = current_anim[anim_index].x/sprite_sheet.width;
			float p_y = current_anim[anim_index].y/sprite_sheet.height; 
			
			if (vertical_mirror)
				p_y = 1-p_y-p_height;
			else
			{
				p_y = -p_y;
				p_height = -p_height;
			}
			if(horizontal_mirror)
			{
				// Mirroring moves the start to the frame's right edge and negates the width: on a
				// 512-pixel sheet, a frame at x 64 with width 64 gives offset 0.25 and scale
				// -0.125.
				p_x+=p_width;
				p_width = -p_width;
			}
			
			renderer.material.SetTextureOffset ("_MainTex", new Vector2(p_x,p_y));
			renderer.material.SetTextureScale ("_MainTex", new Vector2(p_width,p_height));

			// The delay is frame_lapse times the last frame's duration, so roughly frame_lapse
			// rendered frames pass before the next animation frame.
			Invoke( "UpdateAnimation", frame_lapse*Time.deltaTime );
	}
		
	
}
