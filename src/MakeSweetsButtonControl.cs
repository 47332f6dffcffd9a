/*
 * Asks GameManager's components to run a method named MakeSweets.
 */
using UnityEngine;

public class MakeSweetsButtonControl : MonoBehaviour {

    public void Click()
    {
        GameObject.Find("GameManager").SendMessage("MakeSweets");
    }
}
