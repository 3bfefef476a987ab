/*
 * Drives the settings panel. Update copies SaveData's mute and notification flags onto check
 * sprites every frame, and the toggle methods flip those flags. Open and Close only set the
 * MessageWindow's openFlag. Start picks label sprites by Global.country.
 */
using UnityEngine;

public class Setting : MonoBehaviour {
    public UISprite SoundCheckSprite;
    public UISprite NotificationCheckSprite;
    public MessageWindow window;
    public UISprite notificationLabel;
    public UISprite soundLabel;

    // Use this for initialization
    void Awake (){
	}
	
	void Start () {
        InitWindow();
	}
	
	// Update is called once per frame
	void Update () {
        MuteButtonSpriteUpdate();
        NotificationSpriteUpdate();
	}

    void InitMute(){
        MuteButtonSpriteUpdate();
    }

    /// <summary>
    /// The flag changes only in memory until the next SaveData.Save. Music plays when unmuted and
    /// stops when muted.
    /// </summary>
    void ToggleMute(){
        SaveData.instance.data.muteFlag = !SaveData.instance.data.muteFlag;
        MuteButtonSpriteUpdate();

        if (SaveData.instance.data.muteFlag == false){
            MainManager.bgm.Play();
        }else{
            MainManager.bgm.Stop();
        }
    }

    void MuteButtonSpriteUpdate(){
        // The check sprite shows when the flag is false. The activeSelf test avoids repeated
        // SetActive calls on every frame.
        if (!SaveData.instance.data.muteFlag){
            if (SoundCheckSprite.gameObject.activeSelf == false)
                SoundCheckSprite.gameObject.SetActive(true);
        }else{
            if (SoundCheckSprite.gameObject.activeSelf == true)
                SoundCheckSprite.gameObject.SetActive(false);
        }
    }

    void InitNotification(){
        NotificationSpriteUpdate();
    }

    void ToggleNotification(){
        SaveData.instance.data.notificationFlag = !SaveData.instance.data.notificationFlag;
        MuteButtonSpriteUpdate();
    }

    void NotificationSpriteUpdate(){
        if (!SaveData.instance.data.notificationFlag){
            if (NotificationCheckSprite.gameObject.activeSelf == false)
                NotificationCheckSprite.gameObject.SetActive(true);
        }else{
            if (NotificationCheckSprite.gameObject.activeSelf == true)
                NotificationCheckSprite.gameObject.SetActive(false);
        }
        
    }

    void InitWindow() {
        window.openFlag = false;
        // Compares exactly with upper-case "JP". Any other value, null included, gets the first
        // sprite of each pair.
        notificationLabel.spriteName = (Global.country != "JP") ? "tx_setting_3" : "tx_setting_5";
        soundLabel.spriteName = (Global.country != "JP") ? "tx_setting_2" : "tx_setting_4";
    }

    void Open(){
        window.openFlag = true;
    }

    void Close(){
        window.openFlag = false;
    }

    /// <summary>
    /// Opens a fixed external page through Application.OpenURL.
    /// </summary>
    void OpenPlivacyPolicy(){
        Application.OpenURL(@"http://policy-site.example/policy.html");
    }
}
