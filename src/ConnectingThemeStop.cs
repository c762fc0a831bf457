/*
 * Plays a looping scroll sound while the animator runs at triple speed, then after five seconds
 * switches to a one-shot done sound, stops the animation and shows a random sprite from newRend in
 * profilePic1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ConnectingThemeStop : MonoBehaviour
{
    public Image profilePic1;
    public SpriteRenderer[] newRend;
    public AudioClip scrolingSound;
    public AudioClip doneSound;

    AudioSource _audio;

    // Use this for initialization
    void Start()
    {
		
        _audio = GetComponent<AudioSource>();
        _audio.clip = scrolingSound;
        _audio.loop = true;
        _audio.Play();
        StartCoroutine(StopAfterScrolling());
    }

    IEnumerator StopAfterScrolling()
    {
        gameObject.GetComponent<Animator>().speed = 3;

        yield return new WaitForSeconds(5);
        _audio.Stop();
        _audio.clip = doneSound;
        _audio.loop = false;
        _audio.Play();
        gameObject.GetComponent<Animator>().Rebind();
        gameObject.GetComponent<Animator>().enabled = false;

        // Integer Random.Range excludes its upper bound, so indx is always a valid newRend index.
        int indx = Random.Range(0, newRend.Length);
        profilePic1.sprite = newRend[indx].sprite;
        PlayerPrefs.SetInt("player2pic", indx);
    }
}
