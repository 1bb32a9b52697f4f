using UnityEngine;

public class Pound : Building {
	public Rigidbody2D leftHammer;
	public Rigidbody2D rightHammer;
	public GameObject leftAsset;
	public GameObject rightAsset;
	public BoxCollider2D leftWeight;
	public BoxCollider2D rightWeight;
	public AnimController left;
	public AnimController right;
	/// <summary>
	/// -20 puts both times well in the past, so no hit starts out as recent.
	/// </summary>
	private float leftTime = -20f;
	private float rightTime = -20f;

	public override void Awake () {
		size = 2;
		buildLayer = 1;
		topPosition = 3.6f;
		type = POUND;
		base.Awake();
	}


	public override void Start () {

		filter = buildingBase.GetComponent<MeshFilter>();
		anim = new AnimController(AnimManager.instance.pound,filter,15);
		anim.setAnimation("still","loop",1);
		anim.animate();
		left = new AnimController(AnimManager.instance.pound,leftAsset.GetComponent<MeshFilter>(),15);
		right = new AnimController(AnimManager.instance.pound,rightAsset.GetComponent<MeshFilter>(),15);
		left.setAnimation("hammerStill","loop",1);
		left.animate();
		right.setAnimation("hammerStill","loop",1);
		right.animate();
		AnimController middle = new AnimController(AnimManager.instance.pound,transform.Find("Middle").GetComponent<MeshFilter>(),15);
		// "lastFrame" holds the bolt on its final frame instead of looping.
		middle.setAnimation("bolt","lastFrame",1);
		middle.animate();
		
		base.Start();
	}

	protected override void customTint (Color col)
	{
		setTint(leftAsset,col);
		setTint(rightAsset,col);
		base.customTint (col);

	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update ();
	}
	
	/// <summary>
	/// Velocity is cleared each step, and each hammer eases an eighth of the way toward its rest
	/// angle the shortest way round. The right hammer rests at 26 degrees and the left at 334 (-26).
	/// Starting at 10, the right moves to 10 + 16/8 = 12.
	/// </summary>
	void FixedUpdate () {
		rightHammer.velocity = Vector2.zero;
		leftHammer.velocity = Vector2.zero;
		float rightAngle = rightHammer.transform.localEulerAngles.z + Mathf.DeltaAngle(rightHammer.transform.localEulerAngles.z, 26f) / 8f;
		float leftAngle = leftHammer.transform.localEulerAngles.z + Mathf.DeltaAngle(leftHammer.transform.localEulerAngles.z, 334f)/8f;
		rightHammer.transform.localEulerAngles = new Vector3(0, 0, rightAngle);
		leftHammer.transform.localEulerAngles = new Vector3(0, 0,  leftAngle);

	}
	public override void idle() {
		base.idle();
		anim.setAnimation("still","loop",1);
		rightHammer.transform.localEulerAngles = new Vector3(0, 0, 26);
		leftHammer.transform.localEulerAngles = new Vector3(0, 0,  -26);
	}
}
