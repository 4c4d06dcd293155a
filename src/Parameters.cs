/*
 * Loads the sound and vibration preferences, defaulting each to on, and shows them on two buttons
 * and in Admins.ads. Sound state also goes to the current Android activity through Java methods
 * named stop, play and Kp.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Parameters : MonoBehaviour 
{
    public Image soundButton;
    public Image vibroButton;
    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite vibroOn;
    public Sprite vibroOff;
    /// <summary>
    /// Static, so it outlives this component. Start only ever sets it false, and only SoundChange
    /// turns it back on.
    /// </summary>
    public static bool Music = true;

    private AndroidJavaObject jo;
    private AndroidJavaClass jc;
    void Start () 
    {
        if(!PlayerPrefs.HasKey("sound"))
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        if(!PlayerPrefs.HasKey("vibro"))
        {
            PlayerPrefs.SetInt("vibro", 1);
        }
            
        if(PlayerPrefs.GetInt("sound") == 1)
        {
            soundButton.sprite = soundOn;
            Admins.ads.sound = true;
        }
        else
        {
            soundButton.sprite = soundOff;
            Admins.ads.sound = false;
            Music = false;
        }
        if(PlayerPrefs.GetInt("vibro") == 1)
        {
            vibroButton.sprite = vibroOn;
            Admins.ads.vibro = true;
        }
        else
        {
            vibroButton.sprite = vibroOff;
            Admins.ads.vibro = false;
        }
        soundButton.SetNativeSize();
        vibroButton.SetNativeSize(); 
        // With music off, Start returns here, so Kp is sent from Start only with true.
        if (Music)
        Music = true;
        
        else
            return;
        jo.Call("Kp", Music);

    }

    /// <summary>
    /// Toggles the stored flag, tells the activity to stop or play, and updates the sprite and
    /// Music. It then always reports the new state through Kp.
    /// </summary>
    public void SoundChange()
    {
        if(PlayerPrefs.GetInt("sound") == 1)
        {
            PlayerPrefs.SetInt("sound", 0);
            Debug.LogError("静音");
            jo.Call("stop");
            soundButton.sprite = soundOff;
            Music = false;
        }

        else
        {
            PlayerPrefs.SetInt("sound", 1);
            Debug.LogError("打开");
            jo.Call("play");
            soundButton.sprite = soundOn;
            Music = true;
        }
        soundButton.SetNativeSize();
        jo.Call("Kp", Music);

    }
    /// <summary>
    /// Only the stored preference and the sprite change here. Admins.ads.vibro is set from the
    /// preference in Start.
    /// </summary>
    public void VibroChange()
    {
        if(PlayerPrefs.GetInt("vibro") == 1)
        {
            PlayerPrefs.SetInt("vibro", 0);
            vibroButton.sprite = vibroOff;
        }
        else
        {
            PlayerPrefs.SetInt("vibro", 1);
            vibroButton.sprite = vibroOn;
        }
        vibroButton.SetNativeSize();
    }
        
    void Update () 
    {
            
    }
    /// <summary>
    /// Awake runs before Start, so jo is ready for the Kp call there.
    /// </summary>
    private void Awake()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

    }
}
