/*
 * At start, restores a saved session: when PlayerPrefs holds both uid and Account, it marks
 * HTTPManager logged in and runs PersonIn.
 */
using UnityEngine;
using Torrodex;

public class PlayerSave : MonoBehaviour
{

    private void Awake()
    {

    }

    private void Start()
    {
        if (PlayerPrefs.HasKey("uid") && PlayerPrefs.HasKey("Account"))
        {
            HTTPManager.isLogin=true;
            HTTPManager.u_id = PlayerPrefs.GetInt("uid");
            StartCoroutine(HTTPManager.PersonIn(PlayerPrefs.GetString("Account")));
        }
    }

}
