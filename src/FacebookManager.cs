/*
 * Handles two sharing buttons: PostingToMyFacebook swaps the first posting button for the second
 * and starts a Facebook login, and ShowShareDialog opens the share dialog with the current best
 * score. Both do nothing while the exit panel is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookManager : MonoBehaviour
{
    public GameObject _postingButton1, _postingButton2;
    public AudioClip _buttonSound;

    void Start()
    {
        FacebookAndroid.init(true);
    }
    
    public void PostingToMyFacebook()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }

        AudioManager.Instance().PlaySFX(_buttonSound);
        _postingButton1.SetActive(false);
        _postingButton2.SetActive(true);
        FacebookAndroid.login();
    }

    public void ShowShareDialog()
    {
        if (GameManager.Instance().exit)
        {
            return;
        }

        AudioManager.Instance().PlaySFX(_buttonSound);
        // The best score is read from the GameData singleton, so that object must already exist
        // when this button is pressed. The dictionary keys below are the share dialog's fields.
        string descript = "My Best Score : " + GameData.Instance().bestScoreData + "!!!";

        var data = new Dictionary<string, object>()
                   {
                        {"link","https://store.example/apps/details?id=example.game"},
                        {"name", descript},
                        {"picture", "https://files.example/ScorePosting.png"},
                        {"caption", string.Empty},
                        {"description", "Please come and play together!!"},
                   };
        FacebookAndroid.showFacebookShareDialog(data);
    }
}
