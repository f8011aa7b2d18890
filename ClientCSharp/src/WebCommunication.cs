/*
 * On start, asks the hosting web page to run RequestFacebookProfile through
 * Application.ExternalCall.
 */
using UnityEngine;

class WebCommunication : MonoBehaviour
{
    private string m_keytoken;
    private string m_IP;
    private string m_Port;
    private string m_userID;

    public void Start()
    {
        Application.ExternalCall("RequestFacebookProfile");
    }
}
