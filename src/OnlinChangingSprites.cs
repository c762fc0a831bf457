/*
 * Sets PI1's sprite from OthersSprite at the PlayerPrefs index playerpic or player2pic,
 * alternating on each Start through GameManager.changingSpriteOnline, which EventHandler resets to
 * false.
 */
using UnityEngine;

public class OnlinChangingSprites : MonoBehaviour
{
    public SpriteRenderer PI1;
    public SpriteRenderer PI2;
    public SpriteRenderer[] OthersSprite;
    int indx;
    int indxx;
	void Start ()
    {
        indx = PlayerPrefs.GetInt("playerpic", 0);
        indxx = PlayerPrefs.GetInt("player2pic", 0);
        if (GameManager.Instance.changingSpriteOnline == false)
        {
            PI1.sprite = OthersSprite[indx].sprite;

            GameManager.Instance.changingSpriteOnline = true;
        }
        else
        {
            PI1.sprite = OthersSprite[indxx].sprite;

            GameManager.Instance.changingSpriteOnline = false;
        }
    }
}
