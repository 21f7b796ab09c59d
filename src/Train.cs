/*
 * Builds one train on a path of points and moves it along that path each frame. make picks a car
 * type and count, spawns the car prefabs under a single root object, turns the points into
 * per-point sections and then into a rail mesh with a wider collider mesh. move and moveWithLevel
 * set speed and then call setTrainPos, which either wraps every car around the path (isLoop) or
 * runs them back and forth between its ends. Car positions are fractional section indices, turned
 * into world poses by setPositionAndRotation. Destroying the root takes the cars, rail and tunnels
 * with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Train
{

	int trainCount;

	int[] trainsPosIdx;
	/// <summary>
	/// Each car's true position in section units; trainsPosIdx holds the truncated copies used for
	/// end-of-path checks.
	/// </summary>
	float[] trainsPosIdxFloat;
	float uniformMotionTime;

	GameObject railLineGO;


	public Train (){
	}
	public List<GameObject> tunnels;


	
	float deltaPosIdx;

	bool isSpeedAccelOrDecel = true; // true:accel, false:decel

	/// <summary>
	/// Returns false when no acceptable count is found within 300 tries or the count is clamped to
	/// zero; a pending Define.nextTrainType is used only on the first try, later tries are random.
	/// </summary>
	public bool make(List<Vector3> positions){

		MyDebug.Log ($"train.make:{positions}, count:{positions.Count}");

		int tryCount = 0;
		while (true) {
			tryCount++;
			if (tryCount > 300) {
				return false;
			}
			if (Define.nextTrainType != -1) {
				type = Define.nextTrainType;
				Define.nextTrainType = -1;
			} else {
				type = Random.Range (0, Define.trainTypeCurrentMax);
			}
			// trains_width is integral, so the division truncates first: 100 points, width 10 → 10
			// * 0.75 → 7 cars, then clamped to the type's maximum.
			trainCount = (int)(positions.Count / Define.trains_width [type] * 0.75f);
			if (trainCount < Define.minTrainCount [type]) {
				continue; 
			}

			trainCount = Define.maxTrainCount [type] < trainCount ? Define.maxTrainCount [type] : trainCount;
			if (trainCount == 0)
				return false;
			break;
		}
		myGameObject = new GameObject ();
		trainsPosIdx = new int[trainCount];
		trainsPosIdxFloat = new float[trainCount];
		direction = true;

		var typeStr = string.Format ("{0:D2}", (type+1));
		MyDebug.Log (typeStr);
		trainBoxes = new GameObject[trainCount];
		for (int i = 0; i < trainCount; i++) {
			
			var trainBox = trainPrefab (i, typeStr);
			trainBox.transform.parent = myGameObject.transform;
			trainBoxes [i] = trainBox;
			trainsPosIdx [i] = 0;

		}
		tunnels = new List<GameObject> ();

		createSections (positions);
		createMesh ();

		// Cars are spaced one car width apart with car 0 in front: with 5 cars of width 10, car 0
		// sits at 40 and the last at 0.
		for (int i = 0; i < trainCount; i++) {
			trainsPosIdx [i] = Define.trains_width [type] * (trainCount - 1 - i);
			trainsPosIdxFloat [i] = trainsPosIdx [i];
			setPositionAndRotation (trainsPosIdx [i], trainBoxes [i]);
		}
		return true;
	}

	/// <summary>
	/// The prefab name is the type number plus a part code: "01" for the head, "03" for the tail,
	/// "02" otherwise; a single car gets the head. The start positions are replaced once make
	/// places the cars.
	/// </summary>
	GameObject trainPrefab(int index, string typeStr){
		
		var trainKindStr =
			index == 0 ? "01" :
			index == trainCount - 1 ? "03" :
			"02";
		var startPosition =
			index == 0 ? new Vector3 (10f, 0f, 0f) :
			index == trainCount - 1 ? new Vector3 (15f, 0f, 0f) :
			new Vector3 (20f, 0f, 0f);
		var trainBox =
			Object.Instantiate (Resources.Load ("Prefabs/TR" + typeStr + trainKindStr), startPosition, Quaternion.identity) as GameObject;
		return trainBox;
	}


	public void destory(){
		// The rail's own mesh copy and the touch mesh are assets, not removed with the objects.
		Object.Destroy (railLineGO.GetComponent<MeshFilter> ().mesh);
		Object.Destroy (railLineGO.GetComponent<MeshCollider> ().sharedMesh);
		GameObject.Destroy(myGameObject);
	}

	// 車両移動
	public void move(){
		// The timer keeps the speed held; once it runs out, speed ramps up to the type's top
		// speed, holds for uniformMoveTime, ramps down to zero, holds for uniformStopTime, and
		// repeats.
		uniformMotionTime -= Time.deltaTime;
		if (uniformMotionTime <= 0) {
			if (isSpeedAccelOrDecel) {
				speed += Time.deltaTime * Define.trains_accel [type];
				if (speed >= Define.trains_speed [type]) {
					uniformMotionTime = Define.trains_uniformMoveTime [type];
					isSpeedAccelOrDecel = !isSpeedAccelOrDecel;
				}
			} else {
				speed -= Time.deltaTime * Define.trains_accel [type];
				if (speed <= 0) {
					speed = 0;
					uniformMotionTime = Define.trains_uniformStopTime [type];
					isSpeedAccelOrDecel = !isSpeedAccelOrDecel;
				}
			}
		}
		setTrainPos ();
	}

	// レベル指定移動
	public void moveWithLevel(float level){
		// Eases speed toward top speed scaled by 1 - level: level 0 gives full speed, level 1
		// brings the train to a stop.
		speed = Mathf.Lerp(speed, Define.trains_speed[type] * (-level + 1), Time.deltaTime * 5);
		setTrainPos ();
	}

	public void setTrainPos(){
		deltaPosIdx = Time.deltaTime * speed;
		if (isLoop) { // 画面外からの始動
			for (int i = 0; i < trainCount; i++) {
				trainsPosIdxFloat [i] += deltaPosIdx;
				// Wraps the position so cars leaving the last section reappear at the first.
				trainsPosIdxFloat [i] %= sections.Length;
				setPositionAndRotation (trainsPosIdxFloat [i], trainBoxes [i]);
			}
		} else { // 画面内での往復
			for (int i = 0; i < trainCount; i++) {
				if (direction) {
					trainsPosIdxFloat [i] += deltaPosIdx;
				} else {
					trainsPosIdxFloat [i] -= deltaPosIdx;
				}
				trainsPosIdx [i] = (int)trainsPosIdxFloat [i];
			}
			// On reaching an end the direction flips and the cars are not repositioned that frame,
			// e.g. 50 sections with the head moving from 48.9 to 49.2 → index 49 ≥ 49 → reverse.
			if (direction && trainsPosIdx [0] >= sections.Length - 1) {
				direction = false;
			} else if (!direction && trainsPosIdx [trainCount - 1] <= 0) {
				direction = true;
			} else {
				for (int i = 0; i < trainCount; i++) {
					setPositionAndRotation (trainsPosIdxFloat [i], trainBoxes [i]);
				}

			}
		}
	}

	/// <summary>
	/// Needs at least two sections. Position is the section centre at height 1.5 plus the section's
	/// flat unit direction times the fractional part.
	/// </summary>
	void setPositionAndRotation(float countFloat, GameObject target){
		int i = (int)countFloat;
		float rate = countFloat - i;
		target.transform.position = new Vector3 (
			sections [i].center.x, 1.5f, sections [i].center.z) + sections [i].direction * rate;
		Vector3 vec;
		if (i == 0) { 
			vec = sections [1].center - sections [0].center;
		} else {
			vec = sections [i].center - sections [i - 1].center;
		}
		// 90回転
		vec = new Vector3(vec.z, vec.y, -vec.x);
		target.transform.rotation = Quaternion.LookRotation (vec);
	}


	public void addTunnel(GameObject rail, Vector3 p, Quaternion q){
		// Only rails parented to this train's root get a tunnel; parenting the tunnel there
		// removes it along with the train.
		if (rail.transform.parent.gameObject == myGameObject) {
			var tunnel = 
				Object.Instantiate (Resources.Load ("Prefabs/tunnel_2"), p, q) as GameObject;
			tunnel.transform.parent = myGameObject.transform;
			
			tunnels.Add (tunnel);
		}
	}

	// 凡庸性には欠けるが、高速化
	private void createSections(List<Vector3> positions){
		// Needs at least two positions, since the first and last sections read a neighbour.
		sections = new Section[positions.Count];
		for (int i = 0; i < positions.Count; i++) {
			sections [i].positions = new Vector3[2];
			sections [i].touchPositions = new Vector3[2];
		}
		for (int i = 0; i < positions.Count; i++) {
			sections [i].center = positions [i];
		}
		for (int i = 0; i < positions.Count; i++) {
			if (i == 0) { // 一つ目
				sections [i].direction = sections [i + 1].center - sections [i].center;
			} else if (i == positions.Count - 1) { // 最後
				sections [i].direction = sections [i].center - sections [i-1].center;
			} else {
				// Inner sections take the direction from the previous to the next point, which
				// smooths the heading at bends.
				sections [i].direction = sections [i + 1].center - sections [i - 1].center;
			}
			// 車両は平面で動くのでyは消しておく
			sections [i].direction.y = 0;
			sections [i].direction.Normalize ();
			var straight = Quaternion.AngleAxis (90, Vector3.up) * sections [i].direction;
			var width = 2.0f;
			sections [i].positions [0] = sections [i].center - straight * width / 2;
			sections [i].positions [1] = sections [i].center + straight * width / 2;
			// With width 2 the rail edges lie 1 unit either side of the centre, while the touch
			// edges lie 4 units out, giving a wider collider than the visible rail.
			sections [i].touchPositions [0] = sections [i].center - straight * width * 2;
			sections [i].touchPositions [1] = sections [i].center + straight * width * 2;
		}
	}

	private void createMesh(){
		var vertices = new Vector3[sections.Length * 4];
		var touchVertices = new Vector3[sections.Length * 4];
		var uvs = new Vector2[sections.Length * 4];
		// Two triangles join each pair of neighbouring sections, so n sections give (n - 1) * 6
		// indices.
		var triangles = new int[(sections.Length - 1) * 2 * 3];
		for (int i = 0; i < sections.Length; i++) {
			vertices [i * 4] = sections [i].positions [0];
			vertices [i * 4 + 1] = sections [i].positions [1];
			// Each edge point is stored twice with v = 0 and v = 1, so every segment maps the full
			// texture once.
			vertices [i * 4 + 2] = sections [i].positions [0];
			vertices [i * 4 + 3] = sections [i].positions [1];
			touchVertices [i * 4] = sections [i].touchPositions [0];
			touchVertices [i * 4 + 1] = sections [i].touchPositions [1];
			touchVertices [i * 4 + 2] = sections [i].touchPositions [0];
			touchVertices [i * 4 + 3] = sections [i].touchPositions [1];
			uvs [i * 4] = new Vector2 (0f, 0f);
			uvs [i * 4 + 1] = new Vector2 (1f, 0f);
			uvs [i * 4 + 2] = new Vector2 (0f, 1f);
			uvs [i * 4 + 3] = new Vector2 (1f, 1f);
		}
		int triangleIdx = 0;
		for (int i = 0; i < sections.Length - 1; i++) {
			// Each quad joins the v = 1 pair of section i to the v = 0 pair of section i + 1.
			triangles [triangleIdx++] = i * 4 + 3;
			triangles [triangleIdx++] = i * 4 + 2;
			triangles [triangleIdx++] = (i + 1) * 4;
			triangles [triangleIdx++] = (i + 1) * 4;
			triangles [triangleIdx++] = (i + 1) * 4 + 1;
			triangles [triangleIdx++] = i * 4 + 3;
		}
		railLineGO = Object.Instantiate (Resources.Load ("Prefabs/EmptyPrefabForRail"), new Vector3 (0f, 1f, 0f), Quaternion.identity) as GameObject;
		railLineGO.name = "Rail";
		railLineGO.transform.parent = myGameObject.transform;
		var railMesh = railLineGO.GetComponent<MeshFilter> ().mesh;
		railMesh.vertices = vertices;
		railMesh.uv = uvs;
		railMesh.triangles = triangles;
		railMesh.RecalculateNormals ();
		// The collider mesh reuses the rail's UVs and triangles, so its vertex layout must match
		// the rail's.
		var touchMesh = new Mesh ();
		touchMesh.vertices = touchVertices;
		touchMesh.uv = uvs;
		touchMesh.triangles = triangles;
		railLineGO.AddComponent<MeshCollider> ();
		railLineGO.GetComponent<MeshCollider> ().sharedMesh = touchMesh;
		railLineGO.GetComponent<MeshCollider> ().enabled = true;
	}
	public GameObject[] trainBoxes;	





    public Train.Section[] sections;
    public float speed;
    public bool isLoop;
    public bool direction;
    public int type;
    public GameObject myGameObject;

    /// <summary>
    /// One point on the path: its centre, its flat unit heading, and the left and right edge points
    /// for the rail and for the collider.
    /// </summary>
    public struct Section
    {
        public Vector3 center;
        public Vector3 direction;
        public Vector3[] positions;
        public Vector3[] touchPositions;
    }
}
