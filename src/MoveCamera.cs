/*
 * Drives an orbit camera around this object's transform, which serves as the look-at pivot, with
 * the main camera placed at the pivot plus the offset tmpV. Each frame, when main.cameraTarget
 * indexes a train with at least one box, the pivot eases toward that train's first box and the
 * camera follows it. When cameraTarget is -1, left input pans the pivot and camera together. Right
 * input then orbits the camera, and the camera is turned to face the pivot. The zoom methods
 * rewrite tmpV in follow mode or move the camera directly in free mode.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour {
    /// <summary>
    /// Read for on-screen stick positions on Android and iOS only.
    /// </summary>
    private MyJoystick joystickLeft;
    private MyJoystick joystickRight;
    private MainController main;

    private Vector3 previousCameraTargetPosition;
    private Vector3 previousCameraTransformPosition;
    private Quaternion previousCameraTransformQuaternion;

    /// <summary>
    /// Camera offset from the pivot; in follow mode it alone fixes the camera's place, so zoom and
    /// vertical orbit there work by rewriting it.
    /// </summary>
    private Vector3 tmpV;
    /// <summary>
    /// Vector from the camera to the pivot, recomputed before each use.
    /// </summary>
    private Vector3 cameraToTargetPoint;

    // Use this for initialization
    void Start () {
        joystickLeft = GameObject.Find("LeftJoystick").GetComponent<MyJoystick>();
        joystickRight = GameObject.Find("RightJoystick").GetComponent<MyJoystick>();
        main = GameObject.Find("MainController").GetComponent<MainController>();
    }
	
	// Update is called once per frame
	void Update () {
        //ターゲット（先頭の列車の部分）に下に隠れるので、それを回避
        if (main.cameraTarget >= 0 && main.cameraTarget <= main.trains.Count - 1 && main.trains[main.cameraTarget].trainBoxes.Length > 0) {
            // Lerp factor is 5 * deltaTime: at 60 fps about 0.083, so the pivot closes roughly 8%
            // of the remaining gap per frame instead of snapping.
            transform.position = Vector3.Lerp(transform.position, main.trains[main.cameraTarget].trainBoxes[0].transform.position, 5.0f * Time.deltaTime);
            Camera.mainCamera.transform.position = transform.position + tmpV;
        }

        float js_rx, js_ry, js_lx, js_ly;
        //入力値
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            //android/ios用
            //左右をリアルタイムで反対にする場合はここを入れ替える

            js_lx = joystickLeft.position.x;
            js_ly = joystickLeft.position.y;
            js_rx = joystickRight.position.x;
            js_ry = joystickRight.position.y;

        } else {
            //editor/pc用
            js_rx = Input.GetAxis("Horizontal");
            js_ry = Input.GetAxis("Vertical");

            // Keyboard mapping for the left stick: F/H give -1/1 on x and G/T give -1/1 on y; if
            // both keys of a pair are held, the first one checked wins.
            if (Input.GetKey(KeyCode.F)) {
                js_lx = -1;
            } else if (Input.GetKey(KeyCode.H)) {
                js_lx = 1;
            } else {
                js_lx = 0;
            }

            if (Input.GetKey(KeyCode.G)) {
                js_ly = -1;
            } else if (Input.GetKey(KeyCode.T)) {
                js_ly = 1;
            } else {
                js_ly = 0;
            }
        }
        //ディレイ中は左右別々モード
        if (main.guiController.showTargetCtl) {
            // Only an axis with no direct input falls back to main.movePosition, so real stick or
            // key input still takes priority.
            if (js_rx == 0) {
                js_rx = main.movePosition.x;
            }
            if (js_ry == 0) {
                js_ry = main.movePosition.y;
            }
        }

        //カメラ平行移動
        if (main.cameraTarget == -1) {

            //注視点からカメラに向かうベクトル
            cameraToTargetPoint = this.transform.position - Camera.mainCamera.transform.position;

            //XZ平面に射影したベクトルを取る
            Vector3 cameraMoveDirection = new Vector3(cameraToTargetPoint.x, 0, cameraToTargetPoint.z).normalized;

            //外積を計算
            Vector3 cameraMoveDirection2 = Quaternion.AngleAxis(90, Vector3.up) * cameraMoveDirection;
            cameraMoveDirection2.Normalize();

            // Free pan moves the pivot along the ground-plane view direction and its
            // perpendicular, then carries the camera by the same offset.
            // The offset is re-read every frame, so rotation and zoom done while free are kept.
            tmpV = Camera.mainCamera.transform.position - this.transform.position;
            if (js_lx != 0 || js_ly != 0) {
                //平行移動
                transform.Translate(cameraMoveDirection2 * js_lx, Space.World);
                transform.Translate(cameraMoveDirection * js_ly, Space.World);
                Camera.mainCamera.transform.position = this.transform.position + tmpV;
            }
        }

        //カメラ回転処理
        float fDistance = Vector3.Distance (transform.position, Camera.mainCamera.transform.position) * 0.9f; //限界線上端
        // Both limits scale with orbit distance: at distance 100 the lower one is 5 and the upper
        // one is 90.
        float fDistance2 = Vector3.Distance (transform.position, Camera.mainCamera.transform.position) * 0.05f; //限界線下端
        float _cpCy = Camera.mainCamera.transform.position.y;

        // Horizontal orbit of js_rx degrees per frame about the world up axis through the pivot;
        // full input gives 1 degree per frame.
        Camera.mainCamera.transform.RotateAround (this.transform.position, Vector3.up, js_rx * 1.0f);
        cameraToTargetPoint = this.transform.position - Camera.mainCamera.transform.position;

        //XZ平面に射影したベクトルを取る
        Vector3 v = new Vector3 (cameraToTargetPoint.x, 0, cameraToTargetPoint.z);

        //外積を計算
        Vector3 v2 = Quaternion.AngleAxis(90, Vector3.up) * v;

        // At or below the lower limit only positive js_ry is accepted, at or above the upper limit
        // only negative, and between them any value.
        if (_cpCy <= fDistance2 && js_ry > 0 || fDistance2 < _cpCy && _cpCy < fDistance || fDistance <= _cpCy && js_ry < 0) {
            // Half a degree per frame per unit of input, around the horizontal axis perpendicular
            // to the ground-plane view direction.
            Camera.mainCamera.transform.RotateAround (this.transform.position, v2, js_ry * 0.5f);
        }

        if (main.cameraTarget != -1) {
            //カメラが動いたら差分を蓄積, 垂直回転のみ反映
            tmpV = Camera.mainCamera.transform.position - this.transform.position;
        }

        // Done last so that any follow, pan or orbit this frame ends with the camera facing the
        // pivot.
        Camera.mainCamera.transform.LookAt (this.transform.position, Vector3.up);
    }

    //カメラ位置を保存
    public void CameraPositionSave() {
        // CameraPositionLoad writes back exactly these three values.
        previousCameraTargetPosition = transform.position;
        previousCameraTransformQuaternion = Camera.mainCamera.transform.rotation;
        previousCameraTransformPosition = Camera.mainCamera.transform.position;
    }

    //カメラ位置を復帰
    public void CameraPositionLoad() {
        // Update's LookAt turns the camera toward the restored pivot again on the next frame.
        Camera.mainCamera.transform.rotation = previousCameraTransformQuaternion;
        Camera.mainCamera.transform.position = previousCameraTransformPosition;
        transform.position = previousCameraTargetPosition;
    }

    //ズームボタン用
    public void ZoomInCamera() {
        float fDistance = Vector3.Distance(transform.position, Camera.mainCamera.transform.position);
        // Zoom in stops once the camera is within 25 units of the pivot, and zoom out once it is
        // 680 or more away; each step is 1.5 units.
        if (fDistance > 25) {
            if (main.cameraTarget >= 0) {
                // In follow mode the offset is shortened instead of moving the camera, because
                // Update resets the camera to pivot + tmpV on the next frame.
                tmpV = tmpV - tmpV.normalized * 1.5f;
            } else {
                Vector3 v = (transform.position - Camera.mainCamera.transform.position).normalized;
                // Free mode moves the camera itself along the line to the pivot; Update re-reads
                // the offset from it on the next frame.
                Camera.mainCamera.transform.Translate(v * 1.5f, Space.World);
            }
        }
    }

    //ズームボタン用
    public void ZoomOutCamera() {
        float fDistance = Vector3.Distance(transform.position, Camera.mainCamera.transform.position);
        if (fDistance < 680) {
            if (main.cameraTarget >= 0) {
                tmpV = tmpV + tmpV.normalized * 1.5f;
            } else {
                Vector3 v = (transform.position - Camera.mainCamera.transform.position).normalized;
                Camera.mainCamera.transform.Translate(v * -1.5f, Space.World);
            }
        }
    }

    //ターゲットモード開始時のカメラの距離を補正
    public void ZoomInCameraAtTargetModeStart() {
        // Keeps the offset's direction but sets its length to 80; for example, an offset of length
        // 200 becomes length 80 pointing the same way.
        tmpV = tmpV.normalized * 80;
    }
}
