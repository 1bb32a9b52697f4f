/*
 * Animates a clickable manager mesh and reports clicks. Start picks an animation set from bossNum,
 * plays a random still variant, and sets the local z to -10. Update advances the animation each
 * frame, and a mouse press plays a sound and the stun animation, then passes ShaftManagerSetOn to
 * the handler given through SetShaftManagerHandler.
 */
using UnityEngine;

public class ShaftManagerController : MonoBehaviour {
	public delegate bool ShaftManagerHandler(Result result);
	public enum Result
	{
		ShaftManagerSetOn
	}

	public int bossNum;
	AnimController anim;

	ShaftManagerHandler handler;

	public void SetShaftManagerHandler(ShaftManagerHandler handler)
	{
		this.handler = handler;
	}

	public void EnableShaftManager(bool enable)
	{
	}

	void SetResult(Result result)
	{
		// Without a handler the result is dropped; the handler's bool return is ignored.
		if (handler != null) 
		{
			handler(result);
		}
	}

	void Start () {
		// Boss 0 uses the watu set; bosses 1 and 2 share the madichin set.
		if(bossNum == 0) anim= new AnimController(AnimManager.instance.watu, this.GetComponent<MeshFilter>(), 15);
		else anim= new AnimController(AnimManager.instance.madichin, this.GetComponent<MeshFilter>(), 15);

		// Integer Random.Range excludes the upper bound. Example: 4 yields 1 to 3.
		int stillVariant= Random.Range(1, anim.anim.animations[1]);
		anim.setAnimation("still", "loop", stillVariant);
		this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -10);
	}
	
	void Update () {
		if(anim != null) anim.animate();
	}
	
	public void PlayStunAnimation()
	{	
		// Stun requests before Start has created the animation are ignored.
		if(anim == null)
			return;

		GetComponent<AudioSource>().Play();
		anim.setAnimation("stun", "still", 1);
	}

	void OnMouseDown()
	{
		PlayStunAnimation();
		SetResult(Result.ShaftManagerSetOn);
	}
}
