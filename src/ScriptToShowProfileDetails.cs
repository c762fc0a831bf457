/*
 * Clicking the object opens profile details through the GameController: the online controller
 * shows the enclosing PlayerControllerOnline's id, and the offline controller shows pID only when
 * it equals 1.
 */
using UnityEngine;

public class ScriptToShowProfileDetails : MonoBehaviour
{
    public int pID = 0;
    // Use this for initialization
    void Start()
    {
        
    }
    private void OnMouseDown()
    {
        
        // The flag defaults to 1 when the key was never saved, so the online path runs unless
        // something stored another value.
        if (PlayerPrefs.GetInt("profileInfoControlFlag", 1) == 1)
        {


            print("Going to call GameController to show profile details");
            GameObject.Find("GameController").GetComponent<GameContollerOnline>().OpenProfileInfo(GetComponentInParent<PlayerControllerOnline>().id);
            print("--------------------------------Bool is:  " + GameManager.Instance.onlineVOffline);


        }
        // This check does not depend on the first, so one click can open both controllers.
        if (GameManager.Instance.onlineVOffline)
        {


            print("Click and ID is: " + pID);
            if (pID == 1)
                GameObject.Find("GameController").GetComponent<GameContoller>().OpenProfileInfo(pID);


        }
    }
        
    void Update()
    {
        
    }

}
