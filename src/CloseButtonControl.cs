/*
 * Button handlers for the sweets-making screen: Start caches the MakeSweetsManager found on the
 * object named GameManager, and Result_Click and Click_Mask read that cached reference, so they
 * need Start to have run; Click simply reloads the MakeSweets scene.
 */
using UnityEngine;

public class CloseButtonControl : MonoBehaviour {
    MakeSweetsManager makesweetsmanager;
    // Use this for initialization
    void Start () {
        makesweetsmanager = GameObject.Find("GameManager").GetComponent<MakeSweetsManager>();
    }

    public void Click()
    {
        Application.LoadLevel("MakeSweets");
    }

    public void Result_Click()
    {
        if (makesweetsmanager.result_flag)
        {
            Application.LoadLevel("Room");
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("BPM132");
            Application.LoadLevel("MakeSweets");
        }
    }

    public void Click_Mask()
    {
        TweenScale PopUp = GameObject.Find("PopUpRecipe").GetComponent<TweenScale>();
        // The tween is enabled before PlayReverse so it updates and runs backwards, shrinking the
        // recipe popup.
        PopUp.enabled = true;
        PopUp.PlayReverse();
        makesweetsmanager.Mask.SetActive(false);
    }
}
