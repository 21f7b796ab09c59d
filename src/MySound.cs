/*
 * Plays background music on this object's own AudioSource, and effects on two AudioSources it adds
 * in Start: one for UI and building sounds, one for ambient sounds. The object survives scene
 * loads, and the music flag is read from and saved to PlayerPrefs. Repeating effects are throttled
 * by countdown timers that drop by the frame time on each call, so a method called every frame
 * replays its clip only after the previous clip's length has passed.
 */
using UnityEngine;

public class MySound : MonoBehaviour {

    private AudioSource seAudioSource;//SE
    private AudioSource seEnvAudioSource;//SE環境音

    public bool isPlayBGM;//BGMを再生するフラグ

    public AudioClip bgm1; //BGM一覧
    public AudioClip bgm2;

    public AudioClip se_btn_common;//SE一覧
    public AudioClip se_btn_zoomin;
    public AudioClip se_btn_zoomout;
    public AudioClip se_rail_write;
    public AudioClip se_rail_add;
    public AudioClip se_tunnel_add;
    public AudioClip se_train_add;
    public AudioClip[] se_envs;

    private float seBtnZoomInSoundTime;
    private float seBtnZoomOutSoundTime;
    private float seRailWriteSoundTime = 0.3f;
    private float seEnvSoundTime = 15.0f;

    void Awake () {
        // Kept across scene changes; the scene scripts spawn a new one only when no object named
        // mySound exists.
        DontDestroyOnLoad(this);
    }

	// Use this for initialization
	void Start () {

        //設定を取ってきて反映
        int value = PlayerPrefs.GetInt (Define.prefKeySound, 1);
        // A missing key reads as 1, so music is on by default.
        if (value > 0) {
            isPlayBGM = true;
        } else {
            isPlayBGM = false;
        }

        // playBGM1 uses the component's own audio source, so it can run before the effect sources
        // below exist.
        playBGM1();

        //SE用のaudioSource
        seAudioSource = gameObject.AddComponent<AudioSource>();

        //環境音用のaudioSource
        seEnvAudioSource = gameObject.AddComponent<AudioSource>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //bgmを再生するかどうか
    public void setIsPlayBGM(bool setValue) {

        // Only the flag and the saved setting change here; music already playing continues until
        // stopBGM, and none starts until a playBGM method is called.
        isPlayBGM = setValue;

        if (isPlayBGM) {

            PlayerPrefs.SetInt(Define.prefKeySound, 1);
            PlayerPrefs.Save();

        } else {

            PlayerPrefs.SetInt(Define.prefKeySound, 0);
            PlayerPrefs.Save();
        }
    }

    //BGM再生
    public void playBGM1() {
        if (isPlayBGM == false)
            return;

        audio.clip = bgm1;
        audio.loop = true;
        audio.Play();
    }

    //BGM再生
    public void playBGM2() {
        if (isPlayBGM == false)
            return;

        audio.clip = bgm2;
        audio.loop = true;
        audio.Play();

    }

    //BGM停止
    public void stopBGM() {
        audio.Stop();
    }

    //SE再生
    public void playSEBtnCommon () {
        seAudioSource.PlayOneShot(se_btn_common);
    }

    //SE再生
    public void playSEBtnZoomIn () {
        // Each call subtracts the frame time, and at zero the clip plays and the timer resets to
        // its length; with a 0.5 s clip and a call every frame, a held zoom button sounds twice
        // per second.
        seBtnZoomInSoundTime -= Time.deltaTime;
        if (seBtnZoomInSoundTime <= 0) {
            seAudioSource.PlayOneShot(se_btn_zoomin);
            seBtnZoomInSoundTime = se_btn_zoomin.length;
        }
    }

    //SE再生
    public void playSEBtnZoomOut () {
        seBtnZoomOutSoundTime -= Time.deltaTime;
        if (seBtnZoomOutSoundTime <= 0) {
            seAudioSource.PlayOneShot(se_btn_zoomout);
            seBtnZoomOutSoundTime = se_btn_zoomout.length;
        }
    }

    //SE再生
    public void playSERailWrite () {
        // Starts at 0.3 instead of zero, so the rail-write sound begins only after 0.3 s of
        // continuous calls.
        seRailWriteSoundTime -= Time.deltaTime;
        if (seRailWriteSoundTime <= 0) {
            seAudioSource.PlayOneShot(se_rail_write);
            seRailWriteSoundTime = se_rail_write.length;
        }
    }

    //SE再生
    public void playSERailAdd () {
        seAudioSource.PlayOneShot(se_rail_add);
    }

    //SE再生
    public void playSETunnelAdd () {
        seAudioSource.PlayOneShot(se_tunnel_add);
    }

    //SE再生
    public void playSETrainAdd () {
        seAudioSource.PlayOneShot(se_train_add);
    }

    //SE停止
    public void stopSE () {
        seAudioSource.Stop();
        // Restores the starting delays: zoom sounds play on the next call, and rail-write waits
        // 0.3 s again.
        seRailWriteSoundTime = 0.3f;
        seBtnZoomInSoundTime = 0;
        seBtnZoomOutSoundTime = 0;
    }

    //環境音
    public void playSEEnv () {

        seEnvSoundTime -= Time.deltaTime;
        if (seEnvSoundTime <= 0) {
            // Integer Random.Range excludes its upper bound, so every index of se_envs can be
            // picked.
            int xRange = Random.Range(0, se_envs.Length);
            seEnvAudioSource.PlayOneShot(se_envs[xRange]);

            // The next ambient sound comes after a random 15 to 30 s of calls; the first one waits
            // 15 s.
            seEnvSoundTime = Random.Range(15.0f, 30.0f);
        }
    }

    //環境音停止
    public void stopSEEnv () {
        seEnvAudioSource.Stop();
        seEnvSoundTime = 15.0f;
    }
}
