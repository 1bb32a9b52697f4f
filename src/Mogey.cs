/*
 * Runs a mesh animation: Start builds two AnimControllers on the same MeshFilter and starts a
 * looping "run" clip, and Update advances anim each frame.
 */
using UnityEngine;

public class Mogey : MonoBehaviour
{
    AnimController anim;
    AnimController gun;

	// Use this for initialization
	public void Start()
    {
		MeshFilter meshFilter = GetComponent<MeshFilter>();
        anim = new AnimController(AnimManager.instance.mogey, meshFilter, 15);
        gun = new AnimController(AnimManager.instance.mogey, meshFilter, 15);
        anim.setAnimation("run", "loop");
		anim.animate();
	}


    public void setAttackSequence()
    {
        // Does nothing while "attack" is current, so repeated calls don't restart the clip.
        if (anim.currentAnim != "attack")
        {
            anim.setAnimation("attack", "still");
			gun.setAnimation("attackBody", "off");
			
        }
    }
	
	// Update is called once per frame
	public void Update()
    {
		anim.animate();
	}

    private void triggerParticle(GameObject who)
    {

    }

}
