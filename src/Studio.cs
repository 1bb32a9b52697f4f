/*
 * Building that plays an opening animation held on its last frame, with footstep triggers at five
 * frames, and whose enter method plays the enter loop and loads the tvStudio scene when it
 * completes. Start also generates a curved side mesh: a ring section whose inner radius follows
 * the building's distance from the origin.
 */
using UnityEngine;

public class Studio : Building {

	GameObject side;
	public override void Start () {
		
		filter = buildingBase.GetComponent<MeshFilter>();
		anim = new AnimController(AnimManager.instance.studio,filter,15);
		anim.setAnimation("open","lastFrame",1);
		anim.animate();
		
		anim.addTrigger(12,footStep);
		anim.addTrigger(18,footStep);
		anim.addTrigger(24,footStep);
		anim.addTrigger(29,footStep);
		anim.addTrigger(34,footStep);
		// The render queue is set on the shared material, so every renderer using that material is
		// affected.
		buildingBase.GetComponent<Renderer>().sharedMaterial.renderQueue = RenderQueue.frontRow;
		side = transform.Find ("curvedSide").gameObject;
		// A new empty mesh is assigned so buildSide writes into it instead of the existing mesh.
		side.GetComponent<MeshFilter>().mesh = new Mesh();
		side.transform.position = new Vector3(0f,0f,5f);
		buildSide ();
	}
	
	void footStep() {
	}

	public void open() {
		anim.setAnimation("open","lastFrame",1);
	}
	public void enter() {
		anim.setAnimation("enter","loop",1);
		anim.onComplete = loadStudio;
		anim.animate();
	}
	void loadStudio() {
		Application.LoadLevel("tvStudio");
	}
	
	// Update is called once per frame
	public override void Update () {
		
		if (anim != null) {
			anim.animate();
		}
	}
	
	void buildSide() {
		
		
		MeshBuilder builder = new MeshBuilder();
		int numSegments = 32;


		float x1 = -747f;
		float x2 = 59.4f;
		float u1 = 0f;
		float v1 = 0f;
		float u2 = 0.6889f;
		float v2 = 0.3935f;




		// Splits the u range from 0 to 0.6889 evenly across the 32 strips.
		float uSpace = (u2-u1)/numSegments;

		float[] vertCoordinates = new float[numSegments*8];
		float[] uvs = new float[numSegments*8];

		float distanceFromCenter = Mathf.Sqrt(transform.position.x*transform.position.x + transform.position.y*transform.position.y);
		// Radii are worked in a scaled space where one unit is 0.00525 world units and are scaled
		// back when vertices are written; the ring is x2 - x1 = 806.4 scaled units wide, about
		// 4.23 world units.
		float radius1 = distanceFromCenter/0.00525f;
		float radius2 = (distanceFromCenter/0.00525f + x2 - x1);
		// Each segment spans 1/96 radian, so the 32 segments cover 1/3 radian, about 19 degrees,
		// starting on the y axis and turning toward positive x.
		float segmentsPerRadian = 3f*numSegments;

		for (int r = 0; r < numSegments; r++) {
			// Each segment stores four corners as x,y pairs: the inner edge at r and r+1, then the
			// outer edge at r+1 and r, so the quad is walked in order around its rim.
			vertCoordinates[r*8] = Mathf.Sin(r/segmentsPerRadian) * radius1;
			vertCoordinates[1 + r*8] = Mathf.Cos(r/segmentsPerRadian) * radius1;
			vertCoordinates[2 + r*8] = Mathf.Sin((r+1f)/segmentsPerRadian) * radius1;
			vertCoordinates[3 + r*8] = Mathf.Cos((r+1f)/segmentsPerRadian) * radius1;
			vertCoordinates[4 + r*8] = Mathf.Sin((r+1f)/segmentsPerRadian) * radius2;
			vertCoordinates[5 + r*8] = Mathf.Cos((r+1f)/segmentsPerRadian) * radius2;
			vertCoordinates[6 + r*8] = Mathf.Sin(r/segmentsPerRadian) * radius2;
			vertCoordinates[7 + r*8] = Mathf.Cos(r/segmentsPerRadian) * radius2;
			uvs[r*8] = u1 + r * uSpace;
			// Inner corners take v2 and outer corners v1; v is flipped to 1 - v when the vertices
			// are added.
			uvs[1 + r*8] = v2;
			uvs[2 + r*8] = u1 + (r+1) * uSpace;
			uvs[3 + r*8] = v2;
			uvs[4 + r*8] = u1 + (r+1) * uSpace;
			uvs[5 + r*8] = v1;
			uvs[6 + r*8] = u1 + r * uSpace;
			uvs[7 + r*8] = v1;
		}


		for (int r = 0; r < vertCoordinates.Length; r+=8) {

			
			
			
			for (int r2 = r; r2 < r+8; r2+=2) {

				Vector3 vertex = Vector3.zero;
				vertex.x = vertCoordinates[r2] * 0.00525f;
				vertex.y = vertCoordinates[r2+1] * 0.00525f;

				builder.Vertices.Add (vertex);
				builder.Normals.Add(Vector3.up);
				builder.UVs.Add(new Vector2(uvs[r2],1f-uvs[r2 + 1]));
			
				
			}
			// The last four vertices added are this quad's corners, split into two triangles that
			// share the first and third.
			int firstVertex = builder.Vertices.Count-4;
			builder.AddTriangle(firstVertex,firstVertex+1,firstVertex+2);
			builder.AddTriangle(firstVertex,firstVertex+2,firstVertex+3);

		}
		builder.CreateMesh(side.GetComponent<MeshFilter>().mesh);
	}


}
