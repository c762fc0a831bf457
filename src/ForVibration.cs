using UnityEngine;
using UnityEngine.UI;

public class ForVibration : MonoBehaviour
{
    public GameObject sliderPanel;
  
    public AudioClip scrolingSound;
    AudioSource audioso;
     
    UnityEngine.SceneManagement.Scene mscene;
    string nnn;
    public bool ply, stp;
    public void Awake()
    {
        if (scrolingSound != null)
        {
            // The AudioSource is fetched only when a scrolling clip is assigned, so every use of
            // audioso sits behind that same condition.
            audioso = GetComponent<AudioSource>();
        }
        // Both latches start armed so the first Update starts or stops the loop to match the sound
        // setting.
        ply = stp = true;
    }
    public void Start()
    {
                mscene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
                nnn = mscene.name;
        print(nnn + " + " + SettingsManager.settings.sound);
        if (SettingsManager.settings.sound == true)
        {
            // The loop starts here only in the welcome scene, while Update also covers the two
            // configuration scenes.
            if (scrolingSound != null&&   nnn=="OnlineWelcomeScene")
            {
              
                    print(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                    audioso.clip = scrolingSound;
                audioso.Play();
                
               

            }
        }
    }

    public void pressed()
    {
        if (SettingsManager.settings.vibrate == true)
        {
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
            audioso.PlayOneShot(scrolingSound);
        }
    }

    /// <summary>
    /// Re-arms both latches so the next Update applies the current sound setting again.
    /// </summary>
    public void WellcomeScreenSound()
    {
        stp = ply = true;
    }
    /// <summary>
    /// Each latch fires once and then clears, because calling Play every frame would restart the
    /// clip from the beginning.
    /// </summary>
    public void Update()
    {
        if (stp == true)
        {
            if (SettingsManager.settings.sound == false)
            {
                if (scrolingSound != null)
                {
                    if(nnn=="OnlineWelcomeScene" || nnn == "1On1GameConfiguration" || nnn == "4PlayerGameConfiguration")
                    {
                        stp = false;
                        audioso.Stop();
                    }
                   

                }
            }
        }
        if (ply == true)
        {
            if (SettingsManager.settings.sound == true)
            {
                if (scrolingSound != null)
                {
                    if (nnn == "OnlineWelcomeScene" || nnn == "1On1GameConfiguration" || nnn == "4PlayerGameConfiguration")
                    {
                        ply = false;
                        audioso.Play();
                    }
                    
                   
                }
            }
        }
    }
}
