/*
 * Shows a loading panel at launch, then polls network reachability once a second until a carrier
 * or LAN connection appears. At that point it stops polling, reveals the menu and starts SendId.
 * SendId either confirms a stored LoginId with the server or registers the device and stores the
 * id the server returns. It then sends one more request carrying the app version and market. The
 * form field is shared and rebuilt before each request.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;



public class LoginToServer : MonoBehaviour
{
    public GameObject LoadingPannel;
    public Text ConnectionText;

    public GameObject NoInternetPannel;
    public Text NoInternetText;

    public Canvas MenuCanvas;

    public Text UserId;

    WWWForm form;

    string serverURL = "http://game-server.example:8010/";

    void Start()
    {
        ConnectionText.text = "Connecting...";
        NoInternetText.text = "check connection";
        // The first check runs after 4 seconds and then every second; CheckConnection cancels the
        // polling once a connection type is reported.
        InvokeRepeating("CheckConnection", 4f, 1f);

        LoadingPannel.SetActive(true);
        NoInternetPannel.SetActive(false);
        MenuCanvas.enabled = false;
    }

    void CheckConnection()
    {
        // Reachability only reports the kind of network available, not whether the server answers;
        // request errors are handled separately in SendId.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork
            || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            CancelInvoke("CheckConnection");
            StartCoroutine(SendId());
            MenuCanvas.enabled = true;
            NoInternetPannel.SetActive(false);
            LoadingPannel.SetActive(false);
        }
        else
        {
            Debug.Log("trying connect");
            // The activeSelf guard means the panels switch only on the first failed check; later
            // failed checks just log.
            if (!NoInternetPannel.activeSelf)
            {
                NoInternetPannel.SetActive(true);
                LoadingPannel.SetActive(false);
            }
        }
    }

    IEnumerator SendId()
    {
        yield return new WaitForSeconds(1f);

        // A stored LoginId means this device registered on an earlier run, so the server is only
        // asked to confirm it.
        if (PlayerPrefsHelper.HasKey("LoginId"))
        {
            form = new WWWForm();

            form.AddField("userID", string.Empty);

            WWW w = new WWW(serverURL + "userID/" + "?userID=" + PlayerPrefsHelper.GetString("LoginId") + "&appName=RobotFightingMinibot", form);
            yield return w;

            if (string.IsNullOrEmpty(w.error))
            {

                Debug.Log(w.text);
                UserId.text = w.text;

                w.Dispose();
            }
            else
            {

                Debug.Log("no inet");
            }

        }
        else
        {



            // On first run, the device identifier is sent both as a form field and in the query,
            // and the server's reply text becomes the LoginId.
            string id = SystemInfo.deviceUniqueIdentifier;
            form = new WWWForm();
            form.AddField("userID", id);
            WWW w = new WWW(serverURL + "newUser/" + "?userID=" + id + "&appName=RobotFightingMinibot", form);

            yield return w;

            if (string.IsNullOrEmpty(w.error))
            {

                Debug.Log(w.text);
                // Storing the reply here makes the next launch take the HasKey branch instead of
                // registering again.
                PlayerPrefsHelper.SetString("LoginId", w.text);
                UserId.text = w.text;
                w.Dispose();
            }
            else
            {

                Debug.Log("no inet");
            }



        }

        // This runs whether or not the earlier request succeeded, and it reads LoginId from prefs
        // again.
        yield return new WaitForSeconds(1.5f);

        string market = "ios";

		form = new WWWForm();
		form.AddField("userID", string.Empty);
		WWW MarketW = new WWW(serverURL + "userID/" + "?userID=" + PlayerPrefsHelper.GetString("LoginId") + "&appName=RobotFightingMinibot&version=1.0.1&market=" + market, form);
        yield return MarketW;

        if (MarketW.isDone)
        {

            Debug.Log(MarketW.text);
            MarketW.Dispose();
        }
        else
        {

            Debug.Log("no inet");
        }



    }

    void NewUserCreate()
    {

    }
}
