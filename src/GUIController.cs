/*
 * Draws and handles the in-game IMGUI overlay: camera-control, trash, zoom, menu, view, stop, prev
 * and next buttons, a settings menu, a notice for a newly unlocked train, and a vertical lever
 * shown while a train is the camera target. Start loads saved preferences and localizes the
 * captions, then calls SetBtnRect, which sizes every rectangle from the textures, guiScale and
 * screen density. OnGUI slides buttons between hidden and shown positions and passes presses to
 * MainController, MySound, MoveCamera and the two joysticks. Other components read shared state
 * through public fields such as leverY, guiPushedFlag, showTargetCtl and showMenu.
 */
using System;
using UnityEngine;

public class GUIController : MonoBehaviour
{
		/// <summary>
		/// OnGUI swaps these on GUI.skin: btn_gui_skin for the control buttons and full-screen
		/// click catchers, menu_gui_skin for menu items, menu_gui_skin_x for the menu's close
		/// button, and train_info_gui_skin for the unlock notice.
		/// </summary>
		public GUISkin btn_gui_skin;
		public GUISkin menu_gui_skin;
		public GUISkin menu_gui_skin_x;
		public GUISkin train_info_gui_skin;
		public GUISkin title_gui_skin;

		/// <summary>
		/// Each texture is both drawn on its button and, through its width and height, sets that
		/// button's size in SetBtnRect.
		/// </summary>
		public Texture2D ctlFig;
		public Texture2D trashFig;
		public Texture2D plusFig;
		public Texture2D minusFig;
		public Texture2D menuFig;
		public Texture2D viewFig;
		public Texture2D stopFig;
		public Texture2D prevFig;
		public Texture2D nextFig;
		public Texture2D leverFig;
		public Texture2D lever2Fig;

		/// <summary>
		/// These are the rectangles handed to GUI calls; for the sliding buttons, OnGUI rebuilds
		/// them on every call by interpolating between the matching ...1 and ...2 rectangles.
		/// </summary>
		private Rect ctlFigRect;
		private Rect trashFigRect;
		private Rect plusFigRect;
		private Rect minusFigRect;
		private Rect menuFigRect;
		private Rect viewFigRect;
		private Rect stopFigRect;
		private Rect prevFigRect;
		private Rect nextFigRect;

		/// <summary>
		/// Hidden positions: the zoom buttons sit just past the left edge (x = minus their width),
		/// and the right-column buttons sit at x = Screen.width, just past the right edge.
		/// </summary>
		private Rect plusFigRect1;
		private Rect minusFigRect1;
		private Rect viewFigRect1;
		private Rect stopFigRect1;
		private Rect prevFigRect1;
		private Rect nextFigRect1;

		/// <summary>
		/// Shown positions: zoom buttons flush with the left edge, right-column buttons flush with
		/// the right edge.
		/// </summary>
		private Rect plusFigRect2;
		private Rect minusFigRect2;
		private Rect viewFigRect2;
		private Rect stopFigRect2;
		private Rect prevFigRect2;
		private Rect nextFigRect2;

		/// <summary>
		/// Apart from menuGroupRect, these menu rectangles are relative to the group opened by
		/// GUI.BeginGroup.
		/// </summary>
		private Rect menuGroupRect;
		private Rect menuBoxRect;
		private Rect menuSelectTrainRect;
		private Rect menuSoundRect;
		private Rect menuSceneRect;
		private Rect menuHelpRect;
		private Rect menuQuitRect;
		private Rect menuCloseRect;
	
		/// <summary>
		/// Set during OnGUI when a control is under the pointer or the lever is dragged, and
		/// cleared in LateUpdate. Unity runs OnGUI after LateUpdate, so a value set during one
		/// frame's GUI pass is still set during the next frame's Update.
		/// </summary>
		public bool guiPushedFlag = false;


	/// <summary>
	/// leverRect is the fixed lever base; leverRect2 is a same-sized thumb shifted vertically by
	/// leverDeltaY.
	/// </summary>
	private Rect leverRect;
	private Rect leverRect2;
	/// <summary>
	/// leverDeltaY is the thumb's offset from the base centre, clamped to leverMinY..leverMaxY;
	/// leverAveY is the midpoint of that range.
	/// </summary>
	private float leverMinY;
	private float leverAveY;
	private float leverMaxY;
	private float leverDeltaY;
	/// <summary>
	/// Normalized lever position: -1 at leverMinY, 0 at the midpoint, 1 at leverMaxY. It is
	/// positive when the thumb is pulled down, because GUI y grows downward.
	/// </summary>
	public float leverY;

	public bool soundOn;

		private GUITexture joystickLeftGUITexture;
		private GUITexture joystickRightGUITexture;
		private MyJoystick joystickLeft;
		private MyJoystick joystickRight;
		/// <summary>
		/// Every design-pixel size is multiplied by density together with guiScale.
		/// </summary>
		private float density;
		private bool isTablet;

		/// <summary>
		/// showCameraCtl shows the zoom buttons and joysticks; showTargetCtl marks train-view mode,
		/// which slides in stop, prev and next and hides view.
		/// </summary>
		private bool showCameraCtl = false;
		public bool showTargetCtl = false;
		public bool showMenu = false;

		private MainController main;
		private MySound mySound;
	
		public bool isSelectTrain;
		public bool isShowScene;

		/// <summary>
		/// Each caption names the action a press will take, so the ON text shows while the setting
		/// is off and the reverse.
		/// </summary>
		private string menuStrSelectTrainON = "車両選択画面をONにする";
		private string menuStrSelectTrainOFF = "車両選択画面をOFFにする";
		private string menuStrSelectTrain;
		private string menuStrSoundTurnON = "BGMをONにする";
		private string menuStrSoundTurnOFF = "BGMをOFFにする";
		private string menuStrSound;
		private string menuStrSceneTurnON = "情景をONにする";
		private string menuStrSceneTurnOFF = "情景をOFFにする";
		private string menuStrScene;
		private string menuStrHelp = "ヘルプ";
		private string menuStrQuitIOS = "タイトルに戻る";

		private string dispAddTrainInfoStrInfo = "あそべるでんしゃが\nふえたよ！";

		/// <summary>
		/// Converts design pixels to screen pixels before density is applied: 0.25 on phones, 0.5
		/// on tablets. For example, 260 design pixels become 65 at density 1 on a phone and 130 on
		/// a tablet.
		/// </summary>
		private float guiScale = 0.25f;

		/// <summary>
		/// Slide progress of the zoom buttons and of the right-column buttons; a press resets it to
		/// 0 and OnGUI raises it back toward 1.
		/// </summary>
		private float zoomBtnAmimeRate = 1.0f;
		private float targetBtnAmimeRate = 1.0f;

		private GameObject stageSet;

	int previousScreenWidth;
	int previousScreenHeight;

		void Start ()
		{
				// The prefab is created when absent and renamed, because Instantiate appends
				// "(Clone)" and the lookup of "mySound" below would otherwise fail.
				if (GameObject.Find ("mySound") == null) {
						GameObject go = Instantiate (Resources.Load ("Prefabs/mySound")
								, new Vector3 (0, 0, 0)
								, Quaternion.identity) as GameObject;
						go.name = "mySound";
				}

		stageSet = GameObject.Find("StageSet");

		// Only the captions change here; SetBtnRect and OnGUI check the language again for the
		// menu height and the help button.
		if (Application.systemLanguage.ToString () != "Japanese") {
			menuStrSelectTrainON = "Train Selector On";
			menuStrSelectTrainOFF = "Train Selector Off";
			menuStrSoundTurnON = "Background Music On";
			menuStrSoundTurnOFF = "Background Music Off";
			menuStrSceneTurnON = "Add Background Objects";
			menuStrSceneTurnOFF = "Remove Background Objects";
			menuStrHelp = "Help";
			menuStrQuitIOS = "Home";
			dispAddTrainInfoStrInfo = "You unlocked a  \nnew train!";
			}
			
				main = GameObject.Find ("MainController").GetComponent<MainController> ();
				mySound = GameObject.Find ("mySound").GetComponent<MySound> ();

				// ジョイスティック取得
				density = MyUtility.ScreenScale ();
				isTablet = MyUtility.IsTablet ();
				MyDebug.Log ("density:" + density + ", isTablet:" + isTablet);
				// guiScale has to be final before any size below is computed, including the
				// joystick insets and SetBtnRect.
				if (isTablet) {
						guiScale = 0.5f;
				}
				joystickLeftGUITexture = GameObject.Find ("LeftJoystick").guiTexture;
				joystickRightGUITexture = GameObject.Find ("RightJoystick").guiTexture;
				// Both pads are 260 design pixels square and 20 pixels up. The right pad starts
				// 280 scaled units left of its object's position, so its square ends 20 scaled
				// units before that point.
				joystickLeftGUITexture.pixelInset = new Rect (
						 20,
						 20,
						 260 * guiScale * density,
						 260 * guiScale * density);
				joystickRightGUITexture.pixelInset = new Rect (
						 - 280 * guiScale * density,
						 20,
						 260 * guiScale * density,
						 260 * guiScale * density);
				// Both pads start hidden and untouchable; the camera-control button turns them on.
				joystickLeftGUITexture.enabled = false;
				joystickRightGUITexture.enabled = false;
				joystickLeft = GameObject.Find ("LeftJoystick").AddComponent<MyJoystick> ();
				joystickRight = GameObject.Find ("RightJoystick").AddComponent<MyJoystick> ();

				// A missing key defaults to 1, so scenery and the train selector are on at first
				// launch; any positive stored value counts as on.
				int valTemp = PlayerPrefs.GetInt (Define.prefKeyScene, 1);
				if (valTemp > 0) {
						isShowScene = true;
				} else {
						isShowScene = false;
				}



				int valTemp2 = PlayerPrefs.GetInt (Define.prefKeySelectTrain, 1);
				if (valTemp2 > 0) {
						isSelectTrain = true;
				} else {
						isSelectTrain = false;
				}
				    
				// GUI配置
				SetBtnRect ();
				SetMenuStrSelectTrain ();
				SetMenuStrSound ();
				SetMenuStrScene ();

		}
		
		/// <summary>
		/// Builds all button, menu and lever rectangles from texture sizes, guiScale, density and
		/// the current Screen size. The left column stacks downward: trash under the control
		/// button, plus under trash, minus under plus.
		/// </summary>
		void SetBtnRect ()
		{

				// 上段

				// 視点の操作
				ctlFigRect = new Rect (
								0.1f,
								0.1f,
								ctlFig.width * guiScale * density,
								ctlFig.height * guiScale * density);


				// 車両消去
				trashFigRect = new Rect (
								0,
								ctlFigRect.yMax,
								trashFig.width * guiScale * density,
								trashFig.height * guiScale * density);
	
				// 視点操作ボタン表示
				plusFigRect1 = new Rect (
								-plusFig.width * guiScale * density,
								trashFigRect.yMax,
								plusFig.width * guiScale * density,
								plusFig.height * guiScale * density);
				plusFigRect2 = new Rect (
								0,
								trashFigRect.yMax,
								plusFig.width * guiScale * density,
								plusFig.height * guiScale * density);
		// Zoom buttons start hidden, matching showCameraCtl being false.
		plusFigRect = plusFigRect1;

				minusFigRect1 = new Rect (
								-minusFig.width * guiScale * density,
								plusFigRect1.yMax,
								minusFig.width * guiScale * density,
								minusFig.height * guiScale * density);
		minusFigRect2 = new Rect (
				0,
				plusFigRect1.yMax,
				minusFig.width * guiScale * density,
				minusFig.height * guiScale * density);
		minusFigRect = minusFigRect1;

		// タイトルに戻るメニューボタン
				menuFigRect = new Rect (
								Screen.width - menuFig.width * guiScale * density,
								0,
								menuFig.width * guiScale * density,
								menuFig.height * guiScale * density);



				// 下段


				viewFigRect1 = new Rect (
								Screen.width,
								370 * guiScale * density,
								viewFig.width * guiScale * density,
								viewFig.height * guiScale * density);
		viewFigRect2 = new Rect (
		      Screen.width - viewFig.width * guiScale * density,
	                               370 * guiScale * density,
	                               viewFig.width * guiScale * density,
	                               viewFig.height * guiScale * density);
		// Unlike the other right-column buttons, view starts at its shown position; OnGUI
		// recomputes it on its first call from the train count and showTargetCtl.
		viewFigRect = viewFigRect2;

				// Stop sits almost where view does (374 vs 370 design pixels), because OnGUI hides
				// view whenever stop is shown.
				stopFigRect1 = new Rect (
								Screen.width,
								374 * guiScale * density,
								stopFig.width * guiScale * density,
								stopFig.height * guiScale * density);
				stopFigRect2 = new Rect (
				                        Screen.width - stopFig.width * guiScale * density,
				                        374 * guiScale * density,
				                        stopFig.width * guiScale * density,
				                        stopFig.height * guiScale * density);
		stopFigRect = stopFigRect1;
		// stopFigRect equals stopFigRect1 here, and only its y is used, which both stop rectangles
		// share; so prev sits directly above stop and next directly below it.
		prevFigRect1 = new Rect (
								Screen.width,
								stopFigRect.yMin - prevFig.height * guiScale * density,
								prevFig.width * guiScale * density,
								prevFig.height * guiScale * density);
		prevFigRect2 = new Rect (
				                Screen.width - prevFig.width * guiScale * density,
				                 stopFigRect.yMin - prevFig.height * guiScale * density,
				                 prevFig.width * guiScale * density,
				                 prevFig.height * guiScale * density);
		prevFigRect = prevFigRect1;
		nextFigRect1 = new Rect (
								Screen.width,
								stopFigRect.yMax,
								nextFig.width * guiScale * density,
								nextFig.height * guiScale * density);
		nextFigRect2 = new Rect (
				                Screen.width - nextFig.width * guiScale * density,
				                stopFigRect.yMax,
				                nextFig.width * guiScale * density,
				                nextFig.height * guiScale * density);
		nextFigRect = nextFigRect1;

				// メニュー
		float itemWidthTemp = 960 * guiScale * density;
				float itemHeightTemp = 160 * guiScale * density;
				// The Japanese menu is 1040 tall to fit five rows; other languages lose the help
				// row, so the box is 870 tall.
				if (Application.systemLanguage.ToString () == "Japanese") {
						menuGroupRect = new Rect (
							Screen.width / 2 - 1200 * guiScale * density / 2,
							0,
							1200 * guiScale * density,
						        1040 * guiScale * density);
						menuBoxRect = new Rect (
								0,
								0,
								1200 * guiScale * density,
								1040 * guiScale * density);
				} else {
						menuGroupRect = new Rect (
						                        Screen.width / 2 - 1200 * guiScale * density / 2,
												0,
						                        1200 * guiScale * density,
						                        870 * guiScale * density);
						menuBoxRect = new Rect (
						                        0,
						                        0,
						                        1200 * guiScale * density,
						                        870 * guiScale * density);

				}
				menuSelectTrainRect = new Rect (
								120 * guiScale * density,		//中央
                                                                130 * guiScale * density,
                                                                itemWidthTemp,
                                                                itemHeightTemp);
				menuSceneRect = new Rect (
								120 * guiScale * density,		//中央
								300 * guiScale * density,
								itemWidthTemp,
								itemHeightTemp);
				menuSoundRect = new Rect (
								120 * guiScale * density,		//中央
								470 * guiScale * density,
								itemWidthTemp,
								itemHeightTemp);
				if (Application.systemLanguage.ToString () == "Japanese") {
					menuHelpRect = new Rect (
									120 * guiScale * density,		//中央
									640 * guiScale * density,
									itemWidthTemp,
									itemHeightTemp);
				menuQuitRect = new Rect (
									120 * guiScale * density,		//中央
									810 * guiScale * density,
									itemWidthTemp,
									itemHeightTemp);
				} else {

				// Help and quit share y 640 here because OnGUI draws help only in Japanese, which
				// leaves quit alone in that row.
				menuHelpRect = new Rect (
				                         120 * guiScale * density,		//中央
				                         640 * guiScale * density,
				                         itemWidthTemp,
				                         itemHeightTemp);
				menuQuitRect = new Rect (
				                         120 * guiScale * density,		//中央
				                         640 * guiScale * density,
				                         itemWidthTemp,
				                         itemHeightTemp);

				}
				// With width 80 at x 560, the close button's centre is 560 + 40 = 600, half of the
				// 1200-wide group.
				menuCloseRect = new Rect (
								560 * guiScale * density,
								24 * guiScale * density,
								80 * guiScale * density,
								80 * guiScale * density);
				// Font sizes are written into the skins themselves and follow the same scale; for
				// example, 66 × 0.25 × 1 = 16.5, cast down to 16.
				menu_gui_skin.button.fontSize = (int)(66 * guiScale * density);
				menu_gui_skin_x.button.fontSize = (int)(60 * guiScale * density);

				// レバースライダー
				leverRect = new Rect (
								20,
								Screen.height - (300 * guiScale * density),
								260 * guiScale * density,
								260 * guiScale * density);
				// At guiScale 0.25 and density 1: min -17, max 10, midpoint -3.5. Max gives (10 +
				// 3.5) / 13.5 = 1 and min gives (-17 + 3.5) / 13.5 = -1.
				leverMinY = -68 * guiScale * density;
				leverMaxY = 40 * guiScale * density;
				leverAveY = (leverMinY + leverMaxY) * 0.5f;
				leverDeltaY = leverAveY;
				// The thumb starts at the midpoint, so leverY starts at 0.
				leverY = (leverDeltaY - leverAveY) == 0 ? 0 : (leverDeltaY - leverAveY) / (leverMaxY - leverAveY);
				leverRect2 = new Rect (
								leverRect.x,
								leverRect.y + leverDeltaY,
								leverRect.width,
								leverRect.height);

		// 車両情景情報
		train_info_gui_skin.label.fontSize = (int)(60 * guiScale * density);
		}
		
		//---------------------------------------------------------------------
		void Update ()
		{
				// On Android the back key arrives as Escape; it loads the Title scene, first
				// showing the splash when ads are enabled.
				if (Application.platform == RuntimePlatform.Android &&
				    Input.GetKeyDown (KeyCode.Escape)) {
						// Escapeキーでタイトルへ
				    	if( Define.useAds ){
						     MyUtility.ShowSplash();
					    }
						Application.LoadLevel ("Title");
				}
		}
		
		void OnGUI ()
		{
				// GUI scripts with a lower depth value draw above this one.
				GUI.depth = 2;

		// ボタンアニメ
				if (zoomBtnAmimeRate < 1.0f) {
						zoomBtnAmimeRate += Time.deltaTime * 3.0f;
				} 
				if (targetBtnAmimeRate < 1.0f) {
						targetBtnAmimeRate += Time.deltaTime * 3.0f;
				}

		// After a toggle resets the rate to 0, x runs from the old position to the new one; y and
		// size always come from the ...1 rectangle.
		if (showCameraCtl) {
			plusFigRect = new Rect (
					     Mathf.Lerp (plusFigRect1.x, plusFigRect2.x, zoomBtnAmimeRate),
					     plusFigRect1.y,
					     plusFigRect1.width,
					     plusFigRect1.height);
			minusFigRect = new Rect (
					      Mathf.Lerp (minusFigRect1.x, minusFigRect2.x, zoomBtnAmimeRate),
					      minusFigRect1.y,
					      minusFigRect1.width,
					      minusFigRect1.height);
		} else {
			plusFigRect = new Rect (
					     Mathf.Lerp (plusFigRect2.x, plusFigRect1.x, zoomBtnAmimeRate),
					     plusFigRect1.y,
					     plusFigRect1.width,
					     plusFigRect1.height);
			minusFigRect = new Rect (
					      Mathf.Lerp (minusFigRect2.x, minusFigRect1.x, zoomBtnAmimeRate),
					      minusFigRect1.y,
					      minusFigRect1.width,
					      minusFigRect1.height);



		}
			
		if (showTargetCtl) {
			stopFigRect = new Rect (
						     Mathf.Lerp (stopFigRect1.x, stopFigRect2.x, targetBtnAmimeRate),
						     stopFigRect1.y,
						     stopFigRect1.width,
						     stopFigRect1.height);
			prevFigRect = new Rect (
						     Mathf.Lerp (prevFigRect1.x, prevFigRect2.x, targetBtnAmimeRate),
						     prevFigRect1.y,
						     prevFigRect1.width,
						     prevFigRect1.height);
			nextFigRect = new Rect (
						     Mathf.Lerp (nextFigRect1.x, nextFigRect2.x, targetBtnAmimeRate),
						     nextFigRect1.y,
						     nextFigRect1.width,
						     nextFigRect1.height);
		} else {
			stopFigRect = new Rect (
						     Mathf.Lerp (stopFigRect2.x, stopFigRect1.x, targetBtnAmimeRate),
						     stopFigRect1.y,
						     stopFigRect1.width,
						     stopFigRect1.height);
			prevFigRect = new Rect (
						     Mathf.Lerp (prevFigRect2.x, prevFigRect1.x, targetBtnAmimeRate),
						     prevFigRect1.y,
						     prevFigRect1.width,
						     prevFigRect1.height);
			nextFigRect = new Rect (
						     Mathf.Lerp (nextFigRect2.x, nextFigRect1.x, targetBtnAmimeRate),
						     nextFigRect1.y,
						     nextFigRect1.width,
						     nextFigRect1.height);
		}

			// View uses targetBtnAmimeRate, so it slides out as stop, prev and next slide in. When
			// trains first appear, the rate is usually already 1, so view appears without sliding.
			if (!showTargetCtl && main.trains != null && main.trains.Count > 0) {
				viewFigRect = new Rect (
						    Mathf.Lerp (viewFigRect1.x, viewFigRect2.x, targetBtnAmimeRate),
						    viewFigRect1.y,
						    viewFigRect1.width,
						    viewFigRect1.height);
			} else {
				viewFigRect = new Rect (
						    Mathf.Lerp (viewFigRect2.x, viewFigRect1.x, targetBtnAmimeRate),
						    viewFigRect1.y,
						    viewFigRect1.width,
						    viewFigRect1.height);
			}
			// The notice closes the menu and covers the screen with a button drawn before all
			// other controls, so a press anywhere goes to it and calls removeTrainTypeInfo. The
			// label fills the band from 49% to 74% of the screen height.
			if (main.dispAddTrainInfo) {
				showMenu = false;
				GUI.skin = train_info_gui_skin;
				if (GUI.Button (new Rect (
					0,
					0,
					Screen.width,
					Screen.height), new GUIContent (string.Empty, "Screen Box"))) {
				
				main.removeTrainTypeInfo();
			}
				GUI.Label (new Rect (0, Screen.height * 0.49f, Screen.width, Screen.height * 0.25f),
				           dispAddTrainInfoStrInfo);
				
		}
			// Menu items are drawn before the full-screen catcher and the control buttons. A
			// button claims a mouse-down inside it and marks the event used, so earlier-drawn
			// controls win overlapping presses.
			if (showMenu) {
								GUI.skin = menu_gui_skin;
								GUI.BeginGroup (menuGroupRect);
								GUI.Box (menuBoxRect, new GUIContent (string.Empty, "Menu Box"));
								// The flag must change before the caption is refreshed, because
								// SetMenuStrSelectTrain reads isSelectTrain.
								if (GUI.Button (menuSelectTrainRect, new GUIContent (menuStrSelectTrain, "Menu Select Train"))) {
										setIsSelectTrain (!isSelectTrain);
										SetMenuStrSelectTrain ();
										mySound.playSEBtnCommon ();
								}
								if (GUI.Button (menuSoundRect, new GUIContent (menuStrSound, "Menu BGM"))) {
										// The track that restarts follows the mode: BGM2 in train
										// view and BGM1 otherwise, the same pairing the view and
										// stop buttons use.
										mySound.setIsPlayBGM (!mySound.isPlayBGM);
										if (mySound.isPlayBGM) {
												if (showTargetCtl) {
														mySound.playBGM2 ();
												} else {
														mySound.playBGM1 ();
												}
										} else {
												mySound.stopBGM ();
										}

										SetMenuStrSound ();
										mySound.playSEBtnCommon ();
								}

								// setIsShowScene only stores the value; SetMenuStrScene is what
								// shows or hides StageSet.
								if (GUI.Button (menuSceneRect, new GUIContent (menuStrScene, "Menu Scene"))) {
										setIsShowScene (!isShowScene);
										SetMenuStrScene ();
										mySound.playSEBtnCommon ();
								}
								// Thanks to && short-circuiting, the help button is not even drawn
								// outside Japanese, so no other language can press it.
								if (Application.systemLanguage.ToString () == "Japanese" &&
								GUI.Button (menuHelpRect, new GUIContent (menuStrHelp, "Menu Help"))) {
									mySound.playSEBtnCommon ();
									HelpController help = GameObject.Find ("MainController").GetComponent<HelpController> ();
									help.showHelp ();
	
								}
								if (GUI.Button (menuQuitRect, new GUIContent (menuStrQuitIOS, "Menu Quit"))) {
										mySound.playSEBtnCommon ();
									    if( Define.useAds ){
										     MyUtility.ShowSplash();
									    }
										Application.LoadLevel ("Title");
								}
								// The close skin applies only to the "x" button, which is still
								// inside the group.
								GUI.skin = menu_gui_skin_x;
								if (GUI.Button (menuCloseRect, new GUIContent ("x", "Menu Close"))) {
										mySound.playSEBtnCommon ();
										showMenu = false;
								}
								GUI.EndGroup ();

								// This catcher runs after the group, so it gets presses that land
								// outside the menu items and closes the menu. Because it comes
								// before the control buttons, those presses never reach them.
								GUI.skin = btn_gui_skin;
								if (GUI.Button (new Rect (
				0,
				0,
				Screen.width,
				Screen.height), new GUIContent (string.Empty, "Screen Box"))) {
										mySound.playSEBtnCommon ();
										showMenu = false;
								}
						}
				
				// メニュー表示の自動スキン設定
				GUI.skin = btn_gui_skin;

		// GUIの状態遷移、カメラの位置に応じて表示の変更
		
		// TVカメラ操作, ジョイスティック表示
		if (GUI.Button (ctlFigRect, 
			new GUIContent (ctlFig, "Controll Button"))) {
						// The left pad moves the free camera, so it is enabled only when no train
						// is targeted (cameraTarget == -1); the right pad comes with the controls
						// either way.
						showCameraCtl = !showCameraCtl;
			if (showCameraCtl) {
				if (main.cameraTarget == -1) {
					joystickLeftGUITexture.enabled = true;
					joystickLeft.touchEnabled = true;
				} else {
					joystickLeftGUITexture.enabled = false;
					joystickLeft.touchEnabled = false;
				}
				joystickRightGUITexture.enabled = true;
				joystickRight.touchEnabled = true;
			} else {
				joystickLeftGUITexture.enabled = false;
				joystickLeft.touchEnabled = false;
				joystickRightGUITexture.enabled = false;
				joystickRight.touchEnabled = false;
			}
			
			// Resetting to 0 starts the zoom buttons sliding toward their new position.
			zoomBtnAmimeRate = 0;
			mySound.playSEBtnCommon ();
		}
		
		// 車両消去, 視点操作をしていた場合は強制終了
		if (GUI.Button (trashFigRect, 
			new GUIContent (trashFig, "Trash Button"))) {
			
			// If the deletion happens in train view, the saved camera position is restored before
			// targeting stops. The left pad is then re-enabled only if the controls are showing,
			// since train view had turned it off.
			main.deleteLast ();

			// 車両がいなくなった場合は環境音を停止
			if (main.trains == null || main.trains.Count == 0) {
				mySound.stopSEEnv ();
			}
			// 視点操作をしていれば終了
			if (showTargetCtl) {
				showTargetCtl = false;
				mySound.playBGM1 ();
				targetBtnAmimeRate = 0;
				GameObject cameraTarget = GameObject.Find ("cameraTarget");
				cameraTarget.GetComponent<MoveCamera> ().CameraPositionLoad ();
				main.CameraTargetStop ();
			}
			if (showCameraCtl) {
				joystickLeftGUITexture.enabled = true;
				joystickLeft.touchEnabled = true;
			} else {
				joystickLeftGUITexture.enabled = false;
				joystickLeft.touchEnabled = false;
			}
			
			
			mySound.playSEBtnCommon ();
		}
		
		// TVカメラズーム操作
		//	 プラスは近づく
		if (GUI.RepeatButton (plusFigRect, 
			new GUIContent (plusFig, "Plus Button"))) {
			// RepeatButton returns true on every GUI pass while held, so the zoom and its sound
			// repeat as long as the press lasts.
			GameObject cameraTarget = GameObject.Find ("cameraTarget");
			cameraTarget.GetComponent<MoveCamera> ().ZoomInCamera ();
			mySound.playSEBtnZoomIn ();
		}
		// マイナスは遠ざかる
		if (GUI.RepeatButton (minusFigRect, 
			new GUIContent (minusFig, "Minus Button"))) {
			GameObject cameraTarget = GameObject.Find ("cameraTarget");
			cameraTarget.GetComponent<MoveCamera> ().ZoomOutCamera ();
			mySound.playSEBtnZoomOut ();
		}
		
		// メニュー表示切り替え
		if (GUI.Button (menuFigRect, 
			new GUIContent (menuFig, "Menu Button"))) {
			// Only toggles the flag; the menu itself is drawn on the next OnGUI pass.
			showMenu = !showMenu;
			
			mySound.playSEBtnCommon ();
		}
		
		// 車両視点モード開始
		if (GUI.Button (viewFigRect, 
			new GUIContent (viewFig, "View Button"))) {
			// The camera position is saved before CameraTargetStart so that stop or trash can load
			// it back.
			showTargetCtl = true;
			mySound.playBGM2 ();
			targetBtnAmimeRate = 0;
			
			GameObject cameraTarget = GameObject.Find ("cameraTarget");
			cameraTarget.GetComponent<MoveCamera> ().CameraPositionSave ();
			main.CameraTargetStart ();
			cameraTarget.GetComponent<MoveCamera> ().ZoomInCameraAtTargetModeStart ();

			// レバーは仮想中央にする
			leverAveY = (leverMinY + leverMaxY) * 0.5f;
			// The lever is put back at the midpoint, so train view always starts with leverY at 0.
			leverDeltaY = leverAveY;
			leverY = (leverDeltaY - leverAveY) == 0 ? 0 : (leverDeltaY - leverAveY) / (leverMaxY - leverAveY);
			leverRect2 = new Rect (
								leverRect.x,
								leverRect.y + leverDeltaY,
								leverRect.width,
								leverRect.height);

			// The left pad is turned off because the camera now follows a train.
			joystickLeftGUITexture.enabled = false;
			joystickLeft.touchEnabled = false;
			
			mySound.playSEBtnCommon ();
		}
		
		// 視点モード終了
		if (GUI.Button (stopFigRect, 
			new GUIContent (stopFig, "Stop Button"))) {
			// Reverses the view button: BGM1 resumes, the saved camera position is restored,
			// targeting stops, and the left pad returns only if the controls are showing.
			showTargetCtl = false;
			mySound.playBGM1 ();
			targetBtnAmimeRate = 0;
			GameObject cameraTarget = GameObject.Find ("cameraTarget");
			cameraTarget.GetComponent<MoveCamera> ().CameraPositionLoad ();
			main.CameraTargetStop ();
			
			if (showCameraCtl) {
				joystickLeftGUITexture.enabled = true;
				joystickLeft.touchEnabled = true;
			} else {
				joystickLeftGUITexture.enabled = false;
				joystickLeft.touchEnabled = false;
			}
			
			mySound.playSEBtnCommon ();
		}
		if (GUI.Button (prevFigRect, 
			new GUIContent (prevFig, "Prev Button"))) {
			MyDebug.Log ("prev");
			main.CameraTargetPrev ();
			mySound.playSEBtnCommon ();
		}
		if (GUI.Button (nextFigRect, 
			new GUIContent (nextFig, "Next Button"))) {
			MyDebug.Log ("next");
			main.CameraTargetNext ();
			mySound.playSEBtnCommon ();
		}
		
		// The lever exists only while a train is targeted. Example at scale 0.25: a press 20
		// pixels below the lever centre clamps to 10, giving leverY 1.
		if (main.cameraTarget != -1) {
			if (Event.current.type == EventType.MouseDown || Event.current.type == EventType.MouseDrag) {
						if (leverRect.Contains (Event.current.mousePosition)) {
								leverDeltaY = Event.current.mousePosition.y - leverRect.center.y;
								leverDeltaY = Mathf.Clamp (leverDeltaY, leverMinY, leverMaxY);
								leverY = (leverDeltaY - leverAveY) == 0 ? 0 : (leverDeltaY - leverAveY) / (leverMaxY - leverAveY);
								// Using the event keeps controls processed later from reacting to
								// the same lever press or drag.
								Event.current.Use ();
						guiPushedFlag = true;
						}
				}
				// The thumb is rebuilt on every pass so it follows leverDeltaY, and it is drawn
				// after the base so it appears on top.
				leverRect2 = new Rect (
								leverRect.x,
								leverRect.y + leverDeltaY,
								leverRect.width,
								leverRect.height);
			
				GUI.DrawTexture (leverRect, leverFig);
				GUI.DrawTexture (leverRect2, lever2Fig);
		}	
		// GUI.tooltip holds the tooltip of the control under the pointer. Every control here has
		// one, so touching or hovering any of them sets the flag.
		if (GUI.tooltip !=  "") {
				guiPushedFlag = true;
		}
		}

		/// <summary>
		/// Clears the flag after the next frame's Update, so scripts checking it there see the
		/// previous GUI pass.
		/// </summary>
		void LateUpdate ()
		{
				//　１フレーム遅らせて初期化する。
				guiPushedFlag = false;
		}
	
	/// <summary>
	/// Shows the opposite action: the OFF caption while the selector is on.
	/// </summary>
	void SetMenuStrSelectTrain ()
	{
		if (isSelectTrain) {
			menuStrSelectTrain = menuStrSelectTrainOFF;
		} else {
			menuStrSelectTrain = menuStrSelectTrainON;
		}
	}
	
	
	/// <summary>
	/// Writes 1 or 0 and saves straight away, which Start reads back with a default of 1.
	/// </summary>
	public void setIsSelectTrain (bool setValue)
	{
		isSelectTrain = setValue;
		
		// セーブ
		if (isSelectTrain) {
			PlayerPrefs.SetInt (Define.prefKeySelectTrain, 1);
			PlayerPrefs.Save ();
		} else {
			PlayerPrefs.SetInt (Define.prefKeySelectTrain, 0);
			PlayerPrefs.Save ();
		}
	}
	
	
	void SetMenuStrSound ()
		{
				if (mySound.isPlayBGM) {
						menuStrSound = menuStrSoundTurnOFF;
				} else {
						menuStrSound = menuStrSoundTurnON;
				}
		}

		/// <summary>
		/// Besides the caption, this applies the setting by activating or deactivating StageSet.
		/// </summary>
		void SetMenuStrScene ()
		{
				if (isShowScene) {
						menuStrScene = menuStrSceneTurnOFF;
						showStageSet ();
				} else {
						menuStrScene = menuStrSceneTurnON;
						hideStageSet ();
				}
		}

		/// <summary>
		/// Stores and saves the scenery preference but does not change StageSet; SetMenuStrScene
		/// does that.
		/// </summary>
		public void setIsShowScene (bool setValue)
	{
		isShowScene = setValue;
		
		// セーブ
		if (isShowScene) {
			PlayerPrefs.SetInt (Define.prefKeyScene, 1);
			PlayerPrefs.Save ();
		} else {
			PlayerPrefs.SetInt (Define.prefKeyScene, 0);
			PlayerPrefs.Save ();
		}
	}
	

		/// <summary>
		/// stageSet is looked up once in Start. GameObject.Find returns only active objects, so
		/// StageSet must be active when Start runs.
		/// </summary>
		public void hideStageSet ()
		{
			stageSet.SetActive (false);
		}
		public void showStageSet ()
		{
			stageSet.SetActive (true);
		}
}
