/*
 * Handles sound and vibration for menu scenes: it plays an assigned scrolling clip in the welcome
 * scene on start, and in Update stops or restarts it in three named scenes when the sound setting
 * changes. The ply and stp flags let each of those branches act only once, until
 * WellcomeScreenSound sets both back to true. It also vibrates on button presses when vibration is
 * enabled, and hides or shows a slider panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForVibration : MonoBehaviour
{
    public GameObject sliderPanel;
  
    public AudioClip scrolingSound;
    AudioSource audioSource;
     
    string sceneName;
    /// <summary>
    /// ply lets Update start the clip and stp lets it stop the clip; each is cleared after it acts
    /// once.
    /// </summary>
    public bool ply, stp;
    public void Awake()
    {
        if (scrolingSound != null)
        {
            // The AudioSource is fetched only when a scrolling clip is assigned, so every use of
            // audioSource sits behind that same condition.
            audioSource = GetComponent<AudioSource>();
        }
        ply = stp = true;
    }
    public void Start()
    {
                sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        print(sceneName + " + " + SettingsManager.settings.sound);
        if (SettingsManager.settings.sound == true)
        {
            if (scrolingSound != null&&   sceneName=="OnlineWelcomeScene")
            {
              
                    print(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                    audioSource.clip = scrolingSound;
                audioSource.Play();
                
               

            }
        }
    }

    public void pressed()
    {
        if (SettingsManager.settings.vibrate == true)
        {
            // Handheld.Vibrate runs only when the vibrate setting is on.
            Handheld.Vibrate();
        }
    }
    public void anyPanelOn()
    {
        sliderPanel.SetActive(false);

    }
    public void cross()
    {
        sliderPanel.SetActive(true);

    }
    public void scrolsoundonTouch()
    {
        if (SettingsManager.settings.sound == true && scrolingSound != null)
        {
            // PlayOneShot plays the clip once over whatever audioSource is already playing.
            audioSource.PlayOneShot(scrolingSound);
        }
    }

    /// <summary>
    /// Re-arms both flags so Update can stop or start the clip again on the next frame the sound
    /// setting allows it.
    /// </summary>
    public void WellcomeScreenSound()
    {
        stp = ply = true;
    }
    public void Update()
    {
        // With sound off in one of the three scenes, the clip stops once and stp stays false until
        // re-armed.
        if (stp == true)
        {
            if (SettingsManager.settings.sound == false)
            {
                if (scrolingSound != null)
                {
                    if(sceneName=="OnlineWelcomeScene" || sceneName == "1On1GameConfiguration" || sceneName == "4PlayerGameConfiguration")
                    {
                        stp = false;
                        audioSource.Stop();
                    }
                   

                }
            }
        }
        // With sound on, the clip starts once; in the welcome scene this also follows the Play
        // issued in Start, because both flags begin true.
        if (ply == true)
        {
            if (SettingsManager.settings.sound == true)
            {
                if (scrolingSound != null)
                {
                    if (sceneName == "OnlineWelcomeScene" || sceneName == "1On1GameConfiguration" || sceneName == "4PlayerGameConfiguration")
                    {
                        ply = false;
                        audioSource.Play();
                    }
                    
                   
                }
            }
        }
    }
}
