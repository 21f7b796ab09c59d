/*
 * Runs the main play loop: it restores the saved unlock time and unlocked train-type count, moves
 * every train each frame, unlocks a new type once its interval has passed, and turns touches into
 * rails. A drag either steers the camera (movePosition) or draws a line whose points are smoothed,
 * resampled to even spacing, lengthened when short, and closed into a loop when the end returns
 * near the start. The finished line becomes a Train right away or after the selection menu. A
 * single tap on a rail adds a tunnel to every train. trains keeps the newest train at index 0, and
 * cameraTarget is the index of the lever-driven train, or -1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainController : MonoBehaviour
{
	private MySound mySound;
	
	private GameObject touchLineGO;
	
	/// <summary>
	/// Each axis lies in -1..1 and reaches full range at a 50 pixel drag; y is inverted.
	/// </summary>
	public Vector2 movePosition = Vector2.zero;

	/// <summary>
	/// Points of the line being drawn, on the ground plane (y = 0); null when no line is pending.
	/// </summary>
	private List<Vector3> myTouchList;
	
	public GUIController guiController;
	public SelectTrainController selectTrainController;
	public HelpController helpController;
	private bool isDrag;
	
	private Rect leftJoyArea;
	private Rect rightJoyArea;
	
	private MousePositionSmoother smoother;
	
	public List<Train> trains;
	public int cameraTarget;
	public bool dispAddTrainInfo;
	
	private bool isLoop;
	
	/// <summary>
	/// While positive, Update counts it down and handles no touch input.
	/// </summary>
	public float touchWaitTime;
	
	private MyJoystick joystickLeft;
	private MyJoystick joystickRight;
	
	private bool showHelpFirstPlay;
	private float showHelpDeltaTime;
	
	private int ui;
	private Ray ray;
	private RaycastHit hit;
	
	void Awake() {
		Define.lastAddedDateTime = System.DateTime.UtcNow;
		// If the saved time is absent or fails to parse, the current UTC time set above stays, so
		// the unlock interval starts over.
		string time = PlayerPrefs.GetString(Define.prefKeyTrainAddTime, null);
		if(time != null) {
			DateTime lastTime;
			bool result = DateTime.TryParseExact(time,
                                      Define.dateTimeFormat,
                                      null,
                                      System.Globalization.DateTimeStyles.None,
                                      out lastTime);
			
			 if (result) {
           		Define.lastAddedDateTime = lastTime;
        	}
		}
		
		Define.trainTypeCurrentMax = PlayerPrefs.GetInt(Define.prefKeyTrainTypeCurrentMax, Define.trainTypeCurrentMax);
		
		printStatus();
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// HelpController.showHelp clears the same key, so both places turn off the first-play
		// flag.
		if(PlayerPrefs.GetInt(Define.prefKeyFirstPlay, 1) > 0) {
			showHelpFirstPlay = true;
			showHelpDeltaTime = 1.5f;
			PlayerPrefs.SetInt(Define.prefKeyFirstPlay, 0);
			PlayerPrefs.Save();
		}
	}
	
	private void printStatus() {
		MyDebug.Log("lastAddedDateTime:" + Define.lastAddedDateTime.ToString(Define.dateTimeFormat));
		MyDebug.Log("trainTypeCurrentMax:" + Define.trainTypeCurrentMax);
		// trains_addTimeInterval is indexed by the unlocked count, so it needs an entry for every
		// count up to trainTypeMax.
		MyDebug.Log("nextInterval:" + Define.trains_addTimeInterval[Define.trainTypeCurrentMax]);
	}
	
	void Start() {
		mySound = GameObject.Find("mySound").GetComponent<MySound>();
		joystickLeft = GameObject.Find("LeftJoystick").GetComponent<MyJoystick>();
		joystickRight = GameObject.Find("RightJoystick").GetComponent<MyJoystick>();
		guiController = this.GetComponent<GUIController>();
		selectTrainController = this.GetComponent<SelectTrainController>();
		helpController = this.GetComponent<HelpController>();
		
		smoother = new MousePositionSmoother();
		smoother.create();
		
		touchLineGO = new GameObject("touchLine");
		var touchLine = touchLineGO.AddComponent<LineRenderer>();
		touchLine.SetColors(Color.white, Color.white);
		touchLine.material = new Material(Shader.Find("Diffuse"));
		touchLine.material.color = Color.blue;
		updateTouchLine();
		
		
		trains = new List<Train>();
		cameraTarget = -1;
        
		//とりあえず引き続き始めの列車を配置する
		initialTrain();
		
	}
	
	void Update()
	{
		// Waits 1.5 seconds after the first launch, then opens help only when the system language
		// is Japanese.
		if(showHelpFirstPlay) {
			showHelpDeltaTime -= Time.deltaTime;
			if(showHelpDeltaTime < 0.0f) {
				showHelpFirstPlay = false;
				string lang = Application.systemLanguage.ToString();
				if(lang == "Japanese") {
					HelpController helpCtl = (gameObject.GetComponent("HelpController")) as HelpController;
					helpCtl.showHelp();
				}
			}
		}
		
		if(!dispAddTrainInfo) {
			if(!isDrag) {
				 // Once the interval for the current count has passed since the last unlock,
				 // showTrainTypeInfo resets the time and may unlock a type; it is not checked
				 // while info is shown or during a drag.
				 TimeSpan ts = System.DateTime.UtcNow - Define.lastAddedDateTime;
				 if(ts.TotalSeconds >= Define.trains_addTimeInterval[Define.trainTypeCurrentMax]) {
					//次に進むかどうかのメッセージ表示
					showTrainTypeInfo();
				}
			}
		}
		
		if(trains != null && trains.Count >0 ) {
			
			for(ui=0; ui<trains.Count; ui++) {
				// Only the camera-target train follows the lever; the rest run on their own.
				if(cameraTarget == ui) {
					trains[ui].moveWithLevel(guiController.leverY);
				}
				else {
					trains[ui].move();
				}
			}
		}
		
		if(trains.Count>0) {
			mySound.playSEEnv();
		}
		
		
		// Reset to 1 second each time a point is added; if it runs out mid-drag, the line is
		// finished as though the finger had lifted.
		if(autoCloseDeltaTime > 0.0f) {
			autoCloseDeltaTime -= Time.deltaTime;
		}

		if(touchWaitTime > 0.0f) {
			touchWaitTime -= Time.deltaTime;
		}
		else {

			// These flags come from the previous frame's OnGUI, so a touch on any overlay is not
			// also taken as a drag.
			if(guiController.guiPushedFlag || selectTrainController.guiPushedFlag || helpController.guiPushedFlag) {
				return;
			}

			if(joystickLeft.tapCount > 0 || joystickRight.tapCount > 0) {
				return;
			}

			if(guiController.showTargetCtl){
				acceptTouchMove();
			}
			else {
				acceptTouchLine();
			}
		}
	}
	
	Vector3 startPos;
    private void acceptTouchMove()
	{
		if (Input.GetMouseButtonDown(0))
        {
            isDrag = true;

            startPos = Input.mousePosition;
            movePosition = Vector2.zero;
        }
        if (Input.GetMouseButton(0) && isDrag)
        {
            // Example: a drag 25 px right gives x = 0.5, and 80 px is clamped to 1.
            movePosition.x = Mathf.Clamp((Input.mousePosition.x - startPos.x) / 50.0f,-1.0f, 1.0f);
            movePosition.y = Mathf.Clamp((Input.mousePosition.y - startPos.y) / 50.0f,-1.0f, 1.0f);
			movePosition.y *= -1.0f;
        }
		if (Input.GetMouseButtonUp(0) && isDrag)
        {
            movePosition = Vector2.zero;
            isDrag = false;
        }
	}
	
	private float autoCloseDeltaTime;
    private void acceptTouchLine()
	{
		if (Input.GetMouseButtonDown(0))
        {
			smoother.reset();
						
			myTouchList = new List<Vector3>();
			
			Vector3 worldPosition = mousePositionToWorldPosition(Input.mousePosition);
			// Vector3.down marks a raycast miss; a real hit never equals it because its y is set
			// to 0.
			if(worldPosition != Vector3.down) {
				worldPosition = smoother.append(worldPosition);
				
				myTouchList.Add(worldPosition);
				
				
				updateTouchLine();
				
				isDrag = true;
				
				autoCloseDeltaTime = 1.0f;
			}
        }
        if (Input.GetMouseButton(0) && isDrag)
        {
			if(myTouchList != null && myTouchList.Count > 0) {
				mySound.playSERailWrite();
				
				Vector3 worldPosition = mousePositionToWorldPosition(Input.mousePosition);
				if(worldPosition != Vector3.down) {
					worldPosition = smoother.append(worldPosition);
					
					//一つ前の座標と離れ過ぎてないかチェック
					while((worldPosition - myTouchList[myTouchList.Count-1]).sqrMagnitude >= 1.0f){
						Vector3 diff = worldPosition - myTouchList[myTouchList.Count-1];
						diff = diff.normalized * Define.append_distance;
						myTouchList.Add(myTouchList[myTouchList.Count-1] + diff);
							
						updateTouchLine();
					
						autoCloseDeltaTime = 1.0f;
					}
					
					// A red line warns that the drawing will close into a loop: more than 110
					// points and an end within 5 units of the start.
					if(myTouchList.Count > 110 && Vector3.Distance(myTouchList[myTouchList.Count-1],myTouchList[0]) < 5.0f) {
						//終わり頃に始点に近付いたら気を効かせて変える
						touchLineGO.GetComponent<LineRenderer>().material.color = Color.red;
					}
					else {
						touchLineGO.GetComponent<LineRenderer>().material.color = Color.blue;
					}
				}
			}
		}
		if ((Input.GetMouseButtonUp(0) && isDrag) || (autoCloseDeltaTime<=0.0f && isDrag))
        {
			MyDebug.Log("myTouchCount:" + myTouchList.Count);
			// One point means a tap rather than a drawn line.
			if(myTouchList.Count == 1) {
				pointTouch();
			}
			else {
				mySound.stopSE();
				
				//ちょっと短い時にはあらかじめ増やしておく
				extendTouchList();
				
				//線を引き終わったら終点がスタート位置にあまりにも近ければループに入る
				if(myTouchList.Count > 110 && Vector3.Distance(myTouchList[myTouchList.Count-1],myTouchList[0]) < 5.0f) {
					// Repeating the first point closes the loop for Train.make.
					myTouchList.Add(myTouchList[0]);
					isLoop = true;
				}
				else {
					isLoop = false;
				}
					
					// With the menu on, myTouchList and isLoop are kept until makeTrain runs;
					// otherwise the train is built now with the current Define.nextTrainType.
					if(PlayerPrefs.GetInt(Define.prefKeySelectTrain, 1) > 0) {
						selectTrainController.showTrainSelectMenu();
					}
					else {
						makeTrain();
					}
			}
        	isDrag = false;
		}
	}
	
	public void makeTrain(int type) {
		MyDebug.Log("makeTrain:"  + type);
		
		Define.nextTrainType = type;
		makeTrain();
	}
	
	/// <summary>
	/// Builds a train from myTouchList and isLoop, adds it at index 0, and destroys the oldest
	/// (last) one past Define.howManyTrains. The line is cleared whether or not make succeeds.
	/// </summary>
	public void makeTrain() {
		Train newTrain = new Train();
		newTrain.isLoop = isLoop;
		if(newTrain.make(myTouchList)) {
			trains.Insert(0,newTrain);
			if(trains.Count > Define.howManyTrains) {
				//list上限設定
				trains[trains.Count-1].destory();
				trains.RemoveAt(trains.Count-1);
			}
		}
		
		myTouchList = null;
		updateTouchLine();
		
		mySound.playSERailAdd();
	}
	
	
	private void pointTouch() {
		MyDebug.Log("touch!");
		
		ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);

		if (!Physics.Raycast(ray.origin, ray.direction, out hit)) {
			return;
		}
		if(hit.collider.gameObject.name != "Rail") {
			return;
		}

		MyDebug.Log(hit.collider.gameObject);

		MyDebug.Log(hit.triangleIndex);

		MeshCollider meshCollider = hit.collider as MeshCollider;
		if( meshCollider == null || meshCollider.sharedMesh == null)
			return;

		MyDebug.Log(meshCollider.sharedMesh);
		MyDebug.Log(meshCollider.sharedMesh.triangles[hit.triangleIndex]);

		// Takes the first vertex of the hit triangle and pairs it with its even/odd neighbour:
		// index 7 gives vertices 6 and 7, index 4 gives 4 and 5.
		int index =  meshCollider.sharedMesh.triangles[(hit.triangleIndex) * 3];

		int index1;
		int index2;
		if(index%2 == 0) {
			index1 = index;
			index2 = index+1;
		}
		else {
			index1 = index-1;
			index2 = index;
		}

		Vector3 position1 = meshCollider.sharedMesh.vertices[index1];
		position1 = hit.collider.gameObject.transform.TransformPoint(position1);
		MyDebug.Log(position1);

		Vector3 position2 = meshCollider.sharedMesh.vertices[index2];
		position2 = hit.collider.gameObject.transform.TransformPoint(position2);
		MyDebug.Log(position2);

		Vector3 center = (position1+position2)/2;
		// Turning the segment between the pair 90 degrees about the up axis aims the tunnel across
		// that segment.
		Vector3 relativeVec = Quaternion.AngleAxis(90, Vector3.up) * (position1-position2);
		Quaternion rot = Quaternion.LookRotation(relativeVec);

		foreach(Train train in trains) {
			train.addTunnel(hit.collider.gameObject, center, rot);
		}

		mySound.playSETunnelAdd();
	}

	private void updateTouchLine(){
		
		if(myTouchList == null || myTouchList.Count == 0) {
			touchLineGO.GetComponent<LineRenderer>().SetVertexCount(0);
			touchLineGO.GetComponent<LineRenderer>().enabled = false;
		}
		else {
			touchLineGO.GetComponent<LineRenderer>().enabled = true;
			touchLineGO.GetComponent<LineRenderer>().SetVertexCount(myTouchList.Count);
			for(int i=0; i<myTouchList.Count; i++){
				// Drawn at a fixed height of 1.5 so the line shows above the ground.
				touchLineGO.GetComponent<LineRenderer>().SetPosition(i, new Vector3(myTouchList[i].x, 1.5f ,myTouchList[i].z));
			}
		}
	}
	
	/// <summary>
	/// Returns the hit point projected onto y = 0, or Vector3.down if the ray hits nothing.
	/// </summary>
	private Vector3 mousePositionToWorldPosition(Vector3 mouseposition) {
		
		Vector3 ret = Vector3.down;
		
		ray = Camera.mainCamera.ScreenPointToRay(mouseposition);

        if (Physics.Raycast(ray.origin, ray.direction, out hit))
        {
			ret = ray.GetPoint(hit.distance);
			ret.y = 0.0f;
        }
		return ret;
	}
	
	public bool isCameraTargetEnabled() {
		if(trains == null || trains.Count == 0) {
			return false;
		}
		else {
			return true;
		}
	}
	
	public void CameraTargetNext() {
		if(trains == null || trains.Count == 0) {
			return;
		}
		
		cameraTarget++;
		// Wraps around: with 3 trains, target 2 moves to 0.
		if(cameraTarget >= trains.Count){
			cameraTarget = 0;
		}
	}

	public void CameraTargetPrev() {
		if(trains == null || trains.Count == 0) {
			return;
		}
		
		cameraTarget--;
		if(cameraTarget < 0){
			cameraTarget = trains.Count-1;
		}
	}
	
	public void CameraTargetStart() {
		if(trains == null || trains.Count == 0) {
			return;
		}
		
		cameraTarget = 0;
	}
	
	/// <summary>
	/// With -1 no train follows the lever, and every train calls move().
	/// </summary>
	public void CameraTargetStop() {
		cameraTarget = -1;
	}
	
	/// <summary>
	/// Index 0 is the most recently added train.
	/// </summary>
	public void deleteLast() {
		if(trains.Count > 0) {
			trains[0].destory();
			trains.RemoveAt(0);
		}
	}
	
	public void deleteAll() {
		foreach(Train train in trains) {
			train.destory();
		}
		trains = new List<Train>();
	}
	
	/// <summary>
	/// Always restarts the unlock timer; below trainTypeMax it also raises the unlocked count and
	/// previews the new type. Example: a count going from 2 to 3 sets nextTrainType to 2 and loads
	/// Prefabs/TR0301.
	/// </summary>
	public void showTrainTypeInfo() {
		Define.lastAddedDateTime = System.DateTime.UtcNow;
		PlayerPrefs.SetString(Define.prefKeyTrainAddTime, Define.lastAddedDateTime.ToString(Define.dateTimeFormat));
		PlayerPrefs.Save();

		if(Define.trainTypeCurrentMax < Define.trainTypeMax) {
			mySound.playSETrainAdd();
			
			Define.trainTypeCurrentMax++;
			PlayerPrefs.SetInt(Define.prefKeyTrainTypeCurrentMax, Define.trainTypeCurrentMax);
			PlayerPrefs.Save();
			Define.nextTrainType = Define.trainTypeCurrentMax-1;
			
			string typeStr = string.Format("{0:D2}",(Define.nextTrainType+1)); 
			dispAddTrainInfo = true;
	        GameObject.Find("itemCamera").camera.enabled = true;
			GameObject itemViewGO = GameObject.Find("itemView");
			
			
			MyDebug.Log(typeStr);
			GameObject newTrainGO = Instantiate(Resources.Load("Prefabs/TR" + typeStr + "01"), Vector3.zero, Quaternion.identity) as GameObject;
			newTrainGO.transform.parent = itemViewGO.transform;
			newTrainGO.transform.localPosition = new Vector3(-0.03460898f, 0.8004016f, 0.7233011f);
			newTrainGO.transform.localRotation = Quaternion.Euler(new Vector3(344.5931f, 312.6632f, 16.08107f)); 
			newTrainGO.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			// removeTrainTypeInfo finds the preview by this tag to destroy it.
			newTrainGO.tag = "trainInfoObj";
		}
		
		
	}
	
	/// <summary>
	/// Closing the info restarts the timer again, so the next interval is measured from when the
	/// player dismissed it.
	/// </summary>
	public void removeTrainTypeInfo() {
		Define.lastAddedDateTime = System.DateTime.UtcNow;
		PlayerPrefs.SetString(Define.prefKeyTrainAddTime, Define.lastAddedDateTime.ToString(Define.dateTimeFormat));
		PlayerPrefs.Save();

		dispAddTrainInfo = false;
        GameObject.Find("itemCamera").camera.enabled = false;

		GameObject[] objects = GameObject.FindGameObjectsWithTag("trainInfoObj");
		foreach (GameObject item in objects) {
			Destroy(item);
		}
		
		printStatus();
	}
	
	public void initialTrain() {
		myTouchList = new List<Vector3>();
		
		// The step angle t works out to asin(1/30), about 0.0333 rad, so points lie about 1 unit
		// apart on a circle of radius 30 centred at (2, 0, -36), about 189 in all.
		float cx = 30;					//半径
		float cy = 2;
		float cz = Mathf.Sqrt(cx*cx-cy*cy/4);	//高さ
		float t = Mathf.PI/2-Mathf.Atan(2*cz/cy);
		float d = t * Mathf.Rad2Deg;
		MyDebug.Log(d);
		
		
		float q = 0.0f;
		float count = 0;
		while(true) {
			count++;
			float x = cy + cx*Mathf.Cos(q);
			float z = -36 + cx*Mathf.Sin(q);
			
			myTouchList.Add(new Vector3(x,0.0f,z));
			
			q += t;
			// The last point stops short of 2π, so the end is not repeated; isLoop tells
			// Train.make to close it.
			if(q >= 2*Mathf.PI) {
				break;
			}
		}
		
		MyDebug.Log(count);
		
		Train newTrain = new Train();
		newTrain.isLoop = true;
		if(newTrain.make(myTouchList)) {
			trains.Insert(0,newTrain);
		}
		
		myTouchList = null;
	}
	
	/// <summary>
	/// Lines of 10 to 50 points get 70 extra points at each end, continuing the mean step of the
	/// last 4 gaps. Example: starting points at x = 0,1,2,3,4 give deltaStart = -1 and prepend x =
	/// -70 to -1.
	/// </summary>
	private void extendTouchList() {
		
		if(myTouchList.Count < 10)
		{
			return;
		}
		
		if(myTouchList.Count > 50)
		{
			return;
		}
		
		List<Vector3> myTouchListStart = new List<Vector3>();
		
		Vector3 deltaStart = (myTouchList[0] - myTouchList[4])/4;
		
		for(int i=0; i<70; i++) {
			myTouchListStart.Insert(0, (myTouchList[0] + deltaStart*(i+1)));
		}
		
		
		List<Vector3> myTouchListEnd = new List<Vector3>();
		Vector3 deltaEnd = (myTouchList[myTouchList.Count-1] - myTouchList[myTouchList.Count-5])/4;
		for(int i=0; i<70; i++) {
			myTouchListEnd.Add(myTouchList[myTouchList.Count-1] + deltaEnd*(i+1));
		}
		
		List<Vector3> myTouchListTmp = new List<Vector3>();
		foreach(Vector3 v in myTouchListStart) {
			myTouchListTmp.Add(v);
		}
		foreach(Vector3 v in myTouchList) {
			myTouchListTmp.Add(v);
		}
		foreach(Vector3 v in myTouchListEnd) {
			myTouchListTmp.Add(v);
		}
		
		myTouchList = myTouchListTmp;
	}
}

/// <summary>
/// Running average of the last up to 5 positions; create must be called before append.
/// </summary>
public class MousePositionSmoother {
	
	private static int HISTORY_NUM = 5;
	
	private int current_num;
    private Vector3[] history;

	
	public void create() {
		history = new Vector3[HISTORY_NUM];
	}
	
	public Vector3 append(Vector3 current_position)
	{
		// A ring buffer: the newest value overwrites the oldest slot.
		history[current_num % HISTORY_NUM] = current_position;
		current_num ++;
		
		// After reset only the slots written since then are averaged: on the 2nd call, slots 0 and
		// 1 are averaged and divided by 2.
		int history_used = Mathf.Min(HISTORY_NUM, current_num);
		Vector3 total = Vector3.zero;
		for (int i = 0; i < history_used; ++ i)
		{
			total += history[i];
		}
		total /= history_used;

		return total;
	}
	
	public void reset() {
		current_num = 0;
	}
	
}
