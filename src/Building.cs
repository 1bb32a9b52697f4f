/*
 * Base for placed buildings. Start gives non-wall, non-launch-pad buildings an attached fire
 * effect and its child smoke, both emitting nothing, and takes the first three AudioSources as two
 * sound channels plus a fire channel. Each frame Update mutes the channels while the time scale is
 * zero and advances the animation controller. Subclasses set size, type and layer in Awake and
 * create their own animation before calling Start here.
 */
using UnityEngine;

public class Building : Unit {
	protected AudioSource audioChannel1;
	protected AudioSource audioChannel2;
	private AudioSource fireChannel;
	public float buildingAngle;
	public float heightOffset;
	protected ParticleSystem fire;
	protected ParticleSystem smoke;
	private Renderer myRenderer;
	private bool shownKrunch;
	public GameObject buildingBase;
	public GameObject buildingTop;
	public int size = 2;
	public MeshFilter filter;
	public bool reachedLevel2;
	private float goalDistance;
	private float currentDistance;
	public Vector3 goalPosition;
	public Vector2 steps;
	public Vector3 accel;
	private float fallAccel;
	private bool properlyLanded;
	
	
	public bool isGofu;
	public bool isPowerStation;
	public bool isLaunchPad;
	public bool isRocket;
	public bool isWall;
	public bool isStartPoint;
	public int id;
	/// <summary>
	/// Holds one of the constants below, which subclasses assign in their Awake.
	/// </summary>
	public int type;
	public const int POUND = 4;
	public const int RUST = 5;
	public const int SUPERHERO = 8;
	public const int GOFU = 9;
	public const int LAUNCHPAD = 10;
	public const int WALL = 11;
	public const int POWERPLANT = 13;
	public int buildLayer;
	protected float topPosition = 1f;
	
	public override void Start () {
		if (isWall || isLaunchPad) {
			
			
		} else {
			fire = Instantiate (library.toonFire03).GetComponent<ParticleSystem>();
			fire.gameObject.transform.parent = transform;
			fire.gameObject.transform.localPosition = new Vector3(0f,0.1f,0.07f);
			fire.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(-90f,0f,0f));
			smoke = fire.gameObject.transform.Find ("Smoke PS").GetComponent<ParticleSystem>();
			// Zero emission keeps the effect attached but emitting nothing until its rate is
			// raised.
			fire.emissionRate = 0f;
			smoke.emissionRate = 0f;
		}
		
		AudioSource[] allChannels = GetComponents<AudioSource>();
		// The three channels are taken only when the building carries at least three AudioSources.
		if (allChannels.Length >= 3) {
			audioChannel1 = allChannels[0];
			audioChannel2 = allChannels[1];
			fireChannel = allChannels[2];
			
		}
		
		isBuilding = true;
		if (!isLaunchPad && !isWall) {
			// Walls and launch pads keep their 2D box collider enabled; every other building turns
			// its collider off.
			GetComponent<BoxCollider2D>().enabled = false;
		}
		myRenderer = buildingBase.GetComponent<Renderer>();
		base.Start();
	}
	
	public virtual void idle() {
		anim.setAnimation("still1","loop",1);
	}
	
	public void setTint(GameObject target, Color col) {
		if (target) {
			// Sets the colour on every material of the target's renderer; a missing target is
			// ignored.
			for (int i = 0; i < target.GetComponent<Renderer>().materials.Length; i++) {
				target.GetComponent<Renderer>().materials[i].SetColor("_Color",col);
			}
		}	
	}
	// Update is called once per frame
	public virtual void Update () {
		if (!isWall && !isLaunchPad) {
			
			if (fire != null) {
				if (fire.isPlaying) {
					// The fire channel's mute state is only updated while the fire effect is
					// playing.
					fireChannel.mute = Time.timeScale==0;
				}
			}
		}
		// A time scale of exactly zero mutes both channels; any other scale unmutes them.
		audioChannel1.mute = Time.timeScale==0;
		audioChannel2.mute = Time.timeScale==0;	
		if (anim != null) {
			anim.animate();
		}	
	}
	
	protected virtual void customTint(Color col) {
		
		
	}
	
}
