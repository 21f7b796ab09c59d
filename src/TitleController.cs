/*
 * Runs the title screen: it decides from the stored first-launch time whether ads are enabled,
 * slowly orbits the main camera around the cameraTarget object, and draws the title, start, help,
 * apps and promotion controls. Awake does the ad check before Start, so Define.useAds is set
 * before OnGUI first decides whether to show the promotion button. Start ensures the shared sound
 * object exists, switches the texts to English for any system language other than Japanese, and
 * sizes rectangles and fonts from the screen scale. The start button loads the Main scene.
 */
using UnityEngine;

public class TitleController : MonoBehaviour {

    private GameObject cameraTargetGO;
    public GUISkin title_gui_skin;
    public GUISkin title_gui_skin2;

    private float density;
    private bool isTablet;
    //タイトル関連
    private Rect titleGroupRect;
    private Rect titleLabelTitleRect; //ラベル
    private Rect titleBtnStartRect; //はじめる
    private Rect titleBtnPromoRect; //プロモーション
    private Rect titleBtnHelpRect; //遊び方
    private Rect titleBtnValrelioRect; //アプリ紹介

    private string titleStrTitle = "タッチトレイン3D";
    private string titleStrPlay = "はじめる";
    private string titleStrPromo = "▶プロモーション";
    private string titleStrHelp = "▶ヘルプ";
    private string titleStrValrelio = "▶ミドリ工房の知育アプリ";

    private float guiScale = 0.25f;

    void Awake() {
        // The install time is stored as UTC text in Define.dateTimeFormat and later compared with
        // the current UTC time.
        string installedDateTimeForAds = PlayerPrefs.GetString (Define.prefKeyInstalledDateTimeForAds, string.Empty);
        if (string.IsNullOrEmpty(installedDateTimeForAds)) {
            //初回起動時
            PlayerPrefs.SetString (Define.prefKeyInstalledDateTimeForAds, System.DateTime.UtcNow.ToString(Define.dateTimeFormat));
            PlayerPrefs.Save();

        } else {
            //初回起動時だはない
            System.DateTime dtTmp;
            if (System.DateTime.TryParseExact(installedDateTimeForAds, Define.dateTimeFormat, null, System.Globalization.DateTimeStyles.None, out dtTmp)) {
                // Ads turn on once the seconds since first launch reach MyUtility.GetUseAdsTime();
                // a limit of 86400, for example, enables them from one full day after install.
                if ((System.DateTime.UtcNow - dtTmp).TotalSeconds >= MyUtility.GetUseAdsTime()) {
                    //指定された日付・時間以上の場合は広告を表示する
                    Define.useAds = true;
                } else {
                    Define.useAds = false;
                }
            } else {
                //変な形式のデータが入っているとインタースティシャルが永久に出なくなるのでロジック的なバグの対策のため
                Define.useAds = false;
            }
        }
        MyDebug.Log("installedDateTimeForAds:" + installedDateTimeForAds);
        MyDebug.Log("useAds:" + Define.useAds);
    }

	// Use this for initialization
	void Start () {

        if(GameObject.Find("mySound") == null) {
            GameObject soundManager = Instantiate(Resources.Load("Prefabs/mySound"), new Vector3(0,0,0), Quaternion.identity) as GameObject;
            soundManager.name = "mySound";
        }

        // Orbit pivot; the scene needs an object with this name for Update to work.
        cameraTargetGO = GameObject.Find("cameraTarget");

        //language setting

        if (Application.systemLanguage.ToString() == "Japanese") {
        } else {
            titleStrTitle = "Touch Train 3D";
            titleStrPlay = "Play";
            titleStrPromo = "Promotion";
            titleStrHelp = "Help";
            titleStrValrelio = "Valrelio Apps";
        }

        density = MyUtility.ScreenScale();
        isTablet = MyUtility.IsTablet();
        // Tablets double the GUI scale from 0.25 to 0.5.
        if (isTablet) {
            guiScale = 0.5f;
        }

        this.SetBtnRect();

    }

    private void SetBtnRect() {

        //タイトル

        titleGroupRect = new Rect(((float)Screen.width / 2) - (1540.0f * guiScale * density / 2), (float)Screen.height / 2 - 500.0f * guiScale * density / 2, 1540.0f * guiScale * density, 720.0f * guiScale * density); //main group
        titleLabelTitleRect = new Rect(0.0f, 0.0f, 1540.0f * guiScale * density, 220.0f * guiScale * density); //ラベル
        titleBtnStartRect = new Rect(350.0f * guiScale * density, 270.0f * guiScale * density, 840.0f * guiScale * density, 220.0f * guiScale * density); //はじめる
        titleBtnPromoRect = new Rect(350.0f * guiScale * density, 490.0f * guiScale * density, 840.0f * guiScale * density, 220.0f * guiScale * density); //プロモーション

        // Fonts scale the same way and are truncated to int: with factor 0.5 the title is 92, the
        // main buttons 40 and the secondary buttons 32.
        title_gui_skin.label.fontSize = (int)(184.0f * guiScale * density);
        title_gui_skin.button.fontSize = (int)(80.0f * guiScale * density);
        title_gui_skin2.button.fontSize = (int)(64.0f * guiScale * density);

        // The help button is anchored to the top-right corner, and the apps button below it to the
        // top-left.
        titleBtnHelpRect = new Rect(Screen.width - 440.0f * guiScale * density, 0.0f, 440.0f * guiScale * density, 220.0f * guiScale * density); //遊び方
        titleBtnValrelioRect = new Rect(0, 0, 840.0f * guiScale * density, 220.0f * guiScale * density); //アプリ紹介

    }
	
	// Update is called once per frame
	void Update () {

        //カメラ演出
        Camera.mainCamera.transform.RotateAround(cameraTargetGO.transform.position, Vector3.up, 0.1f);
        Camera.mainCamera.transform.LookAt(cameraTargetGO.transform.position, Vector3.up);

        // On Android the back key arrives as Escape and quits the app.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape)) {
            Application.Quit ();
        }

    }

    void OnGUI () {
        GUI.depth = 2;
        GUI.skin = title_gui_skin2;
        if (Application.systemLanguage.ToString() == "Japanese") {
            bool showHelpFlag = GUI.Button (titleBtnHelpRect, titleStrHelp);
            if (showHelpFlag) {
                // The HelpController must sit on the TitleController object.
                HelpController helpCtl = GameObject.Find ("TitleController").GetComponent<HelpController> ();
                helpCtl.showHelp ();
            }
        }

        bool valrelioButton = GUI.Button (titleBtnValrelioRect, titleStrValrelio);
        if (valrelioButton) {
            Application.OpenURL(Define.webURL);
        }

        GUI.BeginGroup (titleGroupRect);

        GUI.skin = title_gui_skin;

        //タイトル
        GUI.Label(titleLabelTitleRect, titleStrTitle);
        // Button results are captured inside the group and acted on after EndGroup, so the group
        // is closed before a scene load starts.
        bool startFlag = GUI.Button (titleBtnStartRect, titleStrPlay);

        GUI.skin = title_gui_skin2;
        bool promoFlag = false;
        // The promotion button exists only while ads are enabled, and a press checks Define.useAds
        // again before showing the wall.
        if (Define.useAds) {
            promoFlag = GUI.Button (titleBtnPromoRect, titleStrPromo);
        }

        GUI.EndGroup();

        if (startFlag) {
            Application.LoadLevel("Main");
        }

        if (promoFlag) {
            MyDebug.Log("promo!");
            if (Define.useAds) {
                MyUtility.ShowWall();
            }
        }
    }
}
