/*
 * Shows a paged help overlay of up to eight images, read as helpN.png from the streaming assets
 * folder. showHelp, nextHelp and prevHelp set helpId, pick which arrow buttons to draw, and start
 * loadImage, which fills image and sets imageReady when the download ends. OnGUI draws the frames,
 * the page, the arrows and a close button while isShowHelp is set. guiPushedFlag is raised in
 * OnGUI when any control reports a tooltip and cleared in LateUpdate, so other scripts can read it
 * in the next frame's Update to ignore a touch meant for this overlay.
 */
using UnityEngine;
using System.Collections;

public class HelpController : MonoBehaviour {
	
	private Texture image;
	public GUISkin skin;
	
	public GUISkin skin_bg1;
	public GUISkin skin_bg2;
	
	public Texture2D prevFig;
	public Texture2D nextFig;
	public Texture2D prev2Fig;
	public Texture2D next2Fig;
	public Texture2D closeFig;

	/// <summary>
	/// Screen density from MyUtility; Start folds it into scaleFactor.
	/// </summary>
	private float density;
	private bool isTablet;
	/// <summary>
	/// Multiplier for all GUI sizes: 2 * guiScale * density, so with density 2 a phone gets 1.0 and
	/// a tablet 2.0.
	/// </summary>
	public float scaleFactor;
	
	public bool guiPushedFlag;
	private MySound mySound;
	
	
	public bool isShowHelp;
	public int helpId = 1;
	/// <summary>
	/// 0 hides the button, 1 draws it with prevFig or nextFig, 2 with prev2Fig or next2Fig.
	/// </summary>
	private int prevBtnState;
	private int nextBtnState;
	
	private float guiScale = 0.25f;
	private bool imageReady;
	
	void Start () {
		if(GameObject.Find("mySound") == null) {
			GameObject SoundInstance = Instantiate(Resources.Load("Prefabs/mySound"), new Vector3(0,0,0), Quaternion.identity) as GameObject;
			SoundInstance.name = "mySound";
		}
		
		mySound = GameObject.Find("mySound").GetComponent<MySound>();
		density = MyUtility.ScreenScale();
		isTablet = MyUtility.IsTablet();
		if(isTablet) {
			guiScale = 0.5f;
		}
		scaleFactor = 2.0f * guiScale * density;
	}
	
	/// <summary>
	/// Maps helpId to arrow states: page 1 has no prev arrow, pages 5 to 7 use the second next
	/// image, and any page above 7 has no next arrow.
	/// </summary>
	public void setBtnState() {
		if(helpId == 1) {
			prevBtnState = 0;
			nextBtnState = 1;
		}
		else if(helpId>=2 && helpId<=4) {
			prevBtnState = 1;
			nextBtnState = 1;
		}
		else if(helpId==5) {
			prevBtnState = 1;
			nextBtnState = 2;
		}
		else if(helpId==6) {
			prevBtnState = 1;
			nextBtnState = 2;
		}
		else if(helpId==7) {
			prevBtnState = 2;
			nextBtnState = 2;
		}
		else {
			prevBtnState = 2;
			nextBtnState = 0;
		}
		
	}
	
	public void showHelp() {
		if(PlayerPrefs.GetInt(Define.prefKeyFirstPlay, 1) > 0) {
			PlayerPrefs.SetInt(Define.prefKeyFirstPlay, 0);
			PlayerPrefs.Save();
		}
		
		isShowHelp = true;
		helpId = 1;
		imageReady=false;
		setBtnState();
		StartCoroutine("loadImage");
	}
	public void hideHelp() {
		isShowHelp = false;
		helpId = 1;
	}
	public void nextHelp() {
		// Caps the page at 8; the image is reloaded even when the page did not change.
		if(helpId < 8) {
			helpId++;
		}
		imageReady=false;
		setBtnState();
		StartCoroutine("loadImage");
	}
	
	public void prevHelp() {
		if(helpId > 1) {
			helpId--;
		}
		imageReady=false;
		setBtnState();
		StartCoroutine("loadImage");
	}
	
	IEnumerator loadImage() {
		MyDebug.Log("load");
		int id = helpId;
		string filename = "help" + helpId.ToString() + ".png";
        string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, filename);
        string url;
        if (filePath.Contains("://")) {
            url = filePath;
        } else {
            url = "file://" + filePath;
        }
        using (WWW www = new WWW(url)) {
            yield return www;
			// A page asked for later wins over this one.
			if (id != helpId) {
				yield break;
			}
			MyDebug.Log("loaded");
			Texture2D tex2d = www.texture;
			MyDebug.Log("url:" + www.url);
		
			// imageReady stays false until the download finishes, so OnGUI draws no stale or
			// half-loaded page. The page it replaces is destroyed.
			if (image != null) {
				Destroy(image);
			}
			image = tex2d;
			imageReady = true;
		}
	}
	
	private void OnGUI() {
		GUI.depth = 1;
		
		if(isShowHelp) {
			
			GUI.skin = skin_bg1;
			GUI.Box(new Rect(20*scaleFactor,
							 20*scaleFactor,
							 Screen.width-40*scaleFactor,
							 Screen.height-40*scaleFactor),
			 		 string.Empty);
			
			GUI.skin = skin_bg2;
			GUI.Box(new Rect(30*scaleFactor,
							 30*scaleFactor,
							 Screen.width-60*scaleFactor,
							 Screen.height-60*scaleFactor),
			 		 string.Empty);
			
			GUI.skin = skin;
			
			// The page is a 745.2 by 417.6 box scaled by scaleFactor and centred on the screen.
			if(imageReady) {
				GUI.Box(new Rect((Screen.width-745.2f*scaleFactor)/2
							    ,(Screen.height-417.6f*scaleFactor)/2
								,745.2f*scaleFactor
								,417.6f*scaleFactor)
				 		 ,image);
			}
			
			if(prevBtnState == 1 && GUI.Button(new Rect(0
							       ,(Screen.height-100*scaleFactor)/2
							       ,100*scaleFactor
							       ,100*scaleFactor)
							 	   ,new GUIContent(prevFig, "Prev"))) {
				prevHelp();
			}
			if(prevBtnState == 2 && GUI.Button(new Rect(0
							       ,(Screen.height-100*scaleFactor)/2
							       ,100*scaleFactor
							       ,100*scaleFactor)
							 	   ,new GUIContent(prev2Fig, "Prev"))) {
				prevHelp();
			}
			
			if(nextBtnState == 1 && GUI.Button(new Rect(Screen.width-100*scaleFactor
							       ,(Screen.height-100*scaleFactor)/2
							       ,100*scaleFactor
							       ,100*scaleFactor)
							 	   ,new GUIContent(nextFig, "Next"))) {
				nextHelp();
			}
			if(nextBtnState == 2 && GUI.Button(new Rect(Screen.width-100*scaleFactor
							       ,(Screen.height-100*scaleFactor)/2
							       ,100*scaleFactor
							       ,100*scaleFactor)
							 	   ,new GUIContent(next2Fig, "Next"))) {
				nextHelp();
			}
			
			if(GUI.Button(new Rect(Screen.width-100*scaleFactor
							       ,0
							       ,100*scaleFactor
							       ,100*scaleFactor)
							 	   ,new GUIContent(closeFig, "Close"))) {
				hideHelp();
			}
			
			// A full-screen button with a tooltip, so a pointer anywhere over the overlay gives a
			// non-empty GUI.tooltip and raises guiPushedFlag.
			GUI.Button(new Rect(0
							       ,0
							       ,Screen.width
							       ,Screen.height)
							 	   ,new GUIContent(string.Empty, "Screen Box"));
			
		}
		if(GUI.tooltip != string.Empty) {
			guiPushedFlag = true;
		}
	}
	
	void LateUpdate() {
		guiPushedFlag = false;
	}
	
}
