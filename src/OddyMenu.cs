/*
 * Walks a sprite back and forth, stepping only on some move-animation frames and reversing and
 * mirroring every 20 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OddyMenu : MonoBehaviour {
public int direction;
PrisonerAnimationSheet animation_script;

public virtual void  Start (){
	direction = 1;
	animation_script = (PrisonerAnimationSheet)gameObject.GetComponent( "PrisonerAnimationSheet");
	animation_script.SetAnimation("move");
	StartCoroutine(ChangeDirection());
}

public virtual IEnumerator ChangeDirection (){
	while(true){
		yield return new WaitForSeconds(20);
		direction *= -1;
		var scale = transform.localScale;
		scale.x = transform.localScale.x * -1;
		
		transform.localScale = scale;

	}
}

public virtual void  Update (){
	// Flipping localScale.x does not change transform.right, so the direction sign is what
	// reverses travel; speed is 2 units per second.
	if(animation_script.GetCurrentFrame() < 3 || animation_script.GetCurrentFrame() > 19)
		transform.position = transform.position - transform.right * 2 * direction * Time.deltaTime;
}

public virtual void  Main (){}
}
