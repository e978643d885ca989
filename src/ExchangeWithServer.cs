/*
 * On a button press, posts a form with an empty Click field to the server's Click route, with the
 * stored LoginId in the query string, and logs the reply text if the request reports done.
 */
using UnityEngine;

public class ExchangeWithServer : MonoBehaviour {

    WWWForm form;

    void Start () {

    }

    void Update () {

    }

    public void EnterButton()
    {
        string serverURL = "http://game-server.example:8010/";
        form = new WWWForm();

        form.AddField("Click", string.Empty);

        WWW w = new WWW(serverURL + "Click/" + "?userID=" + PlayerPrefsHelper.GetString("LoginId"), form);

        if (w.isDone)
        {
            Debug.Log(w.text);
            w.Dispose();
        }
        else
        {

            Debug.Log("no inet");
        }
    }
}
