/*
 * Shows a panel of train buttons that slides up from below the screen and spawns a train through
 * MainController when one is chosen. The show, hide and tween methods change only menuGroupRect,
 * and the grid is drawn inside it, so placing its top at Screen.height hides the panel. While the
 * panel is shown, a screen-wide button also spawns the default train and closes it. Showing,
 * hiding and each GUI pass while shown set main.touchWaitTime to its delay value. guiPushedFlag
 * tells other code that the pointer is over one of these controls.
 */
using UnityEngine;

public class SelectTrainController : MonoBehaviour {
    public GUISkin btn_gui_skin;
    public GUISkin menu_gui_skin;
    public bool guiPushedFlag;
	
    public bool soundOn; //音

    //メニュー関連
    public Rect menuGroupRect;

    public bool isShowTrainSelectMenu = false; //電車を選択する画面を出力するかどうか

    private MainController main;
    private MySound mySound;

    /// <summary>
    /// Screen scale from MyUtility.ScreenScale; multiplied into every size together with guiScale.
    /// </summary>
    private float density; //解像度
    private bool isTablet;

    public bool isSelectTrain; //電車を選択して出発するかどうか

    private float guiScale = 0.25f;

    /// <summary>
    /// Extra height, in design units, added to the 278-unit panel: 100 on phones, 90 on tablets.
    /// </summary>
    private int bannerheight = 100;

    void Start () {
        //サウンド管理オブジェクトがなければ生成

        if(GameObject.Find("mySound") == null) {
            // Creates the persistent sound object from the prefab when no earlier scene left one,
            // so the lookup below finds it.
            GameObject soundManager = Instantiate(Resources.Load("Prefabs/mySound"), new Vector3(0,0,0), Quaternion.identity) as GameObject;
            soundManager.name = "mySound";
        }

        main = GameObject.Find("MainController").GetComponent<MainController>();
        mySound = GameObject.Find("mySound").GetComponent<MySound>();

        density = MyUtility.ScreenScale();
        isTablet = MyUtility.IsTablet();
        MyDebug.Log("density:" + density + ", isTablet:" + isTablet);
        if (isTablet) {
            guiScale = 0.5f;
            bannerheight = 90;
        }

        //設定を取ってきて反映
        int value = PlayerPrefs.GetInt (Define.prefKeySelectTrain, 1);
        // A missing setting counts as 1, so isSelectTrain defaults to true.
        if (value > 0) {
            isSelectTrain = true;
        } else {
            isSelectTrain = false;
        }

        this.SetBtnRect();

    }

    private void SetBtnRect() {

        // Full width and placed at Screen.height, so the panel starts just below the visible
        // screen; on a phone with density 2 its height is (278 + 100) * 2 * 0.25 * 2 = 378 pixels.
        menuGroupRect = new Rect(0.0f * guiScale * density, Screen.height, Screen.width - 0.0f * guiScale * density, (278 + bannerheight) * 2 * guiScale * density);
    }

    //電車選択肢表示
    public void showTrainSelectMenu() {

        // The target top edge is the screen height minus the panel height, so the panel ends flush
        // with the bottom.
        float vY = Screen.height - (bannerheight + 278) * 2 * guiScale * density;

        // iTween calls UpdateHandler by name with each intermediate value over 0.3 s; the easing
        // moves fast at first and settles at the end.
        iTween.ValueTo(gameObject, iTween.Hash("from", Screen.height, "to", vY, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "onupdate", "UpdateHandler"));

        isShowTrainSelectMenu = true;

        main.touchWaitTime = Define.touchWaitTimeDelta;
    }

    //電車選択肢隠す
    public void hideTrainSelectMenu() {

        menuGroupRect = new Rect(0.0f * guiScale * density, Screen.height, Screen.width - 0.0f * guiScale * density, (278 + bannerheight) * 2 * guiScale * density);

        main.touchWaitTime = Define.touchWaitTimeDelta;

        isShowTrainSelectMenu = false;
    }

    /// <summary>
    /// Receives the tweened top edge; width and height are computed the same way as in SetBtnRect.
    /// </summary>
    private void UpdateHandler(float val) {
        menuGroupRect = new Rect(0.0f * guiScale * density, val, Screen.width - 0.0f * guiScale * density, (278 + bannerheight) * 2 * guiScale * density);
    }

    void OnGUI() {

        GUI.depth = 1;

        GUI.BeginGroup (menuGroupRect);

        GUI.skin = menu_gui_skin;

        GUI.Box(new Rect(0, 0, Screen.width - 0.0f * guiScale * density, (278 + bannerheight) * 2 * guiScale * density), string.Empty);
        //standard
        int index = 0;

        bool isTrainSelectable = false;
        // 3 rows of 10 give 30 buttons, index 0 to 29; index 0 up to Define.trainTypeCurrentMax
        // shows TR<index> and can be pressed, and the rest show TRQ and do nothing. With a max of
        // 5, indexes 0 to 5 are selectable.
        for(int y = 0; y < 3; y++) {
            for(int x = 0; x < 10; x++) {

                Texture buttonTexture;
                if (index -1 < Define.trainTypeCurrentMax) {
                    isTrainSelectable = true;
                    buttonTexture = Resources.Load("TrainSelector/TR" + index) as Texture;
                } else {
                    isTrainSelectable = false;
                    buttonTexture = Resources.Load("TrainSelector/TRQ") as Texture;
                }
                // Columns are 188 design units apart inside a 1872-unit grid centered in the
                // panel; rows start 30 units down and are 168 units apart.
                Rect btnTrainRect = new Rect((Screen.width - 0.0f * guiScale * density - 1872.0f * guiScale * density) / 2 + 94 * x * 2 * guiScale * density, (15 + 84 * y) * 2 * guiScale * density, 180 * guiScale * density, 160 * guiScale * density);
                if (GUI.Button(btnTrainRect, new GUIContent(buttonTexture, "TrainSelector")) && isTrainSelectable) {
                    // Index 0 calls makeTrain with no argument; the others pass index - 1 as the
                    // train type.
                    if (index == 0) {
                        main.makeTrain();
                    } else {
                        main.makeTrain(index - 1);
                    }
                    hideTrainSelectMenu();
                }
                index++;
            }
        }

        GUI.skin = btn_gui_skin;

        //ScreenBoxにマウスオーバーをすると光る挙動を抑制するために
        GUI.Button(new Rect((Screen.width - 0.0f * guiScale * density)/ 2 - 1872 / 2 * guiScale * density,
                            0,
                            1872 * guiScale * density,
                            556 * guiScale * density), new GUIContent(string.Empty, "Screen Box"));

        GUI.EndGroup ();

        //選択中はだめ・・・時間かかりすぎ

        if(isShowTrainSelectMenu) {
            main.touchWaitTime = Define.touchWaitTimeDelta;

            GUI.skin = btn_gui_skin;
            // Covers the whole screen; a tap on it calls makeTrain() and closes the menu, the same
            // as pressing button index 0.
            if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height), new GUIContent(string.Empty, "Screen Box"))) {
                main.makeTrain();
                hideTrainSelectMenu();
            }
        }

        // Every control here has a tooltip, so a non-empty tooltip means the pointer is over one
        // of them.
        if(GUI.tooltip != string.Empty) {
            guiPushedFlag = true;
        }
    }

    //ボタンはOnGUI以外でタッチできないみたい。
    void LateUpdate() {
        // LateUpdate runs before OnGUI in a frame, so a flag set during OnGUI stays true through
        // the next frame's Update and is cleared after it.
        guiPushedFlag = false;
    }
}
