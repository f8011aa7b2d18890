/*
 * Registration form. It checks email, nickname, password, confirmation and birth year/month, then
 * posts them with a hashed code to the account web service inside a coroutine. The coroutine maps
 * the one-character reply to a popup. On success a popup's close callback saves the credentials to
 * PlayerPrefs and goes back one panel. Awake publishes the instance through a static field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;

public class GUI_Register : MonoBehaviour {
    
    /// <summary>
    /// Set to the most recent instance in Awake.
    /// </summary>
    public static GUI_Register instance = null;
    

    [SerializeField]
    private NGUIInput mUserEmail;
    [SerializeField]
    private NGUIInput mUserNick;
    [SerializeField]
    private NGUIInput mUserPass;
    [SerializeField]
    private NGUIInput mUserPassConfirm;
    [SerializeField]
    private NGUIInput mUserYear;
    [SerializeField]
    private NGUIPopupList mUserMonth;
   
    [SerializeField]
    private XUIButton mCancel;
    [SerializeField]
    private XUIButton mSignup;

    private int mBalanceGap = -1;
    private List<int> chargeList = new List<int>();

    /// <summary>
    /// Address of the registration service that queryRegister posts to.
    /// </summary>
    private static string API1
    {
        get {    
                 return "https://accounts.example/account/register_mobile.html";
            }
        }

    void Awake()
    {
       
        instance = this;
    }


	// Use this for initialization
	void Start ()
    {
        mCancel.AddClickDelegate(CloseDelegate);
        mSignup.AddClickDelegate(SignUp);
	}
       
	
    private void CloseDelegate(GameObject go)
    {
        PanelManagerCtrl.MoveBack();
    }

    /// <summary>
    /// Joins the first key, one of six salt strings picked at random, and the second key. It
    /// MD5-hashes the Encoding.Default bytes of that string, so the same email and password can
    /// give any of six codes.
    /// </summary>
    private string GenCode(string _key, string _key2)
    {
        string[] _k = { "SALT_PLACEHOLDER_1", "SALT_PLACEHOLDER_2", "SALT_PLACEHOLDER_3", "SALT_PLACEHOLDER_4", "SALT_PLACEHOLDER_5", "SALT_PLACEHOLDER_6" };
        System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        string _code = string.Empty;
        _code = _key + _k[UnityEngine.Random.Range(0, _k.Length)] + _key2;
        // BitConverter gives dash-separated hex pairs such as "9E-10-..."; removing the dashes and
        // lowering the case gives 32 lowercase hex characters.
        _code = BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(_code))).Replace("-", string.Empty).ToLower();
        return _code;
    }

    private void SignUp(GameObject go)
    {
        // The request only starts when every check passes. The code is computed from the email and
        // password as entered.
        if (DoCheck())
        {
            string code = GenCode(mUserEmail.text, mUserPass.text);
            
            StartCoroutine(queryRegister(code));
        }
    }
    
    /// <summary>
    /// Every check runs even after one fails, so one click can show several error popups. Returns
    /// false if any check failed.
    /// </summary>
    private bool DoCheck()
    {
        bool isOk = true;

        // The email must be non-empty, contain '@' and contain no space. Any failure shows the
        // "should not be blank" text.
        if (string.IsNullOrEmpty(mUserEmail.text) || !mUserEmail.text.Contains("@") || mUserEmail.text.Contains(" "))
        {
            isOk = false;

            GUI_PopUpManager.Instance.ShowErrorPopup("Invalid values", Localization.instance.Get("UserName")+" should not be blank!", null);
        }
        
        if (string.IsNullOrEmpty(mUserNick.text) || mUserNick.text.Contains(" "))
        {
            isOk = false;
            GUI_PopUpManager.Instance.ShowErrorPopup("Invalid values", Localization.instance.Get("NickName") + " should not be blank!", null);
        }


        // Chained: the confirmation is checked only when a password is present, and the match only
        // when both are present.
        if (string.IsNullOrEmpty(mUserPass.text))
        {
            isOk = false;
            GUI_PopUpManager.Instance.ShowErrorPopup("Invalid values", Localization.instance.Get("PassWord") + " should not be blank!", null);
        }
        else if (string.IsNullOrEmpty(mUserPassConfirm.text))
        {
            isOk = false;
            GUI_PopUpManager.Instance.ShowErrorPopup("Invalid values", Localization.instance.Get("Confirm")+ " should not be blank!", null);
        }
        else if (!mUserPass.text.Equals(mUserPassConfirm.text))
        {
            isOk = false;
            GUI_PopUpManager.Instance.ShowErrorPopup("Invalid values", Localization.instance.Get("PassWord") + " and " + Localization.instance.Get("Confirm") + " doesn't match!", null);
            
        }




        // Chained: blank year, then a month that is unselected or still the "Month" placeholder,
        // then the year range.
        if (string.IsNullOrEmpty(mUserYear.text))
        {
            isOk = false;
            GUI_PopUpManager.Instance.ShowErrorPopup("Invalid values", Localization.instance.Get("Birth") + " should not be blank!", null);
        }
        else if (string.IsNullOrEmpty(mUserMonth.selection) || mUserMonth.selection.Equals("Month"))
        {
            isOk = false;
            GUI_PopUpManager.Instance.ShowErrorPopup("Invalid values", Localization.instance.Get("Birth") + " should not be blank!", null);
            
        }
        else if (int.Parse(mUserYear.text) < 1900 || int.Parse(mUserYear.text) > 2012)
        {
            isOk = false;
            GUI_PopUpManager.Instance.ShowErrorPopup("Invalid values", Localization.instance.Get("Birth") + " year is not a valid date!", null);
        }

        return isOk;
    }

    /// <summary>
    /// Runs the web request. It needs the same form state DoCheck approved, because the year and
    /// month selection are parsed again here.
    /// </summary>
    private IEnumerator queryRegister(string code)
    {
        GUI_PopUpManager.Instance.ShowWaitPopup();
        
        // Waits one frame so the wait popup can draw before the request is built.
        yield return null;

        WWWForm form = new WWWForm();
        // Day 1 of the chosen month. With year 1990 and month "7" the field becomes 1990/07/01,
        // and "/" is written as the current culture's date separator.
        DateTime date = new DateTime(int.Parse(mUserYear.text), int.Parse(mUserMonth.selection), 1, 0, 0, 0, 0);
        form.AddField("email", mUserEmail.text);
        form.AddField("code", code);
        form.AddField("password",mUserPass.text);
        form.AddField("nick", mUserNick.text);
        form.AddField("birth", string.Format("{0:yyyy/MM/dd}", date));

        LogManager.Log_Debug(string.Format("Register info: user: {0} nick: {1} birth: {2}", mUserEmail.text, mUserNick.text, string.Format("{0:yyyy-MM-dd HH:mm:ss}", date)));
        string desc = null;
        WWW wwwPostQuest = new WWW(API1, form);
        // Suspends the coroutine until the WWW request finishes or fails.
        yield return wwwPostQuest;

        // On a transport error the reply body, headers and URL are logged, and the wait popup is
        // hidden.
        if (wwwPostQuest.error != null)
        {
            desc = "[ff0000]Server is not reachable at the moment, Please wait a moment and try again.[-]";
            LogManager.Log_Error("Recahrge error: " + wwwPostQuest.error);
            LogManager.Log_Error("Http response: " + wwwPostQuest.text);
            foreach (KeyValuePair<string, string> item in wwwPostQuest.responseHeaders)
            {
                LogManager.Log_Error("Http header:" + item.Key + " Http value:" + item.Value);
            }
            LogManager.Log_Error("Http URL :" + wwwPostQuest.url);
            GUI_PopUpManager.Instance.HideWaitPopup();
        }
        else
        {
            desc = wwwPostQuest.text;
            LogManager.Log_Debug("desc: " + desc);

            // The reply is read as one character: "4" nickname taken, "3" authorization failed,
            // "2" email taken, "1" success. Anything else, including longer text, gets the generic
            // failure popup.
            if (desc.Length == 1 && desc == "4")
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                GUI_PopUpManager.Instance.ShowErrorPopup("Failed", "The nick name is already taken!", null);
            }
            else if (desc.Length == 1 && desc == "3")
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                GUI_PopUpManager.Instance.ShowErrorPopup("Error", "Authorization failed!\nPlease try again!", null);

            }
            else if (desc.Length == 1 && desc == "2")
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                GUI_PopUpManager.Instance.ShowErrorPopup("Failed", "The email is already taken!", null);

            }
            else if (desc.Length == 1 && desc == "1")
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                ShowChargeSuccess();

            }
            else
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                GUI_PopUpManager.Instance.ShowErrorPopup("Error", "Registration failed!\nPlease try again!", null);
            }
        }
        // Releases the WWW object after either branch.
        wwwPostQuest.Dispose();
        wwwPostQuest = null;
    }

    /// <summary>
    /// The success popup's close callback is PlayGame, so the credentials are saved only after the
    /// player dismisses it.
    /// </summary>
    private void ShowChargeSuccess()
    {
        GUI_PopUpManager.Instance.HideWaitPopup();
        GUI_PopUpManager.Instance.ShowErrorPopup("Done!", "You can now login with your account!", PlayGame);

    }

    /// <summary>
    /// Runs whatever result the popup closed with. It stores the email under two keys and the
    /// password under one, then goes back one panel.
    /// </summary>
    private void PlayGame(PopupEndResult ret)
    {
        PlayerPrefs.SetString("kUserLoginName", mUserEmail.text);
        PlayerPrefs.SetString("kUserPass", mUserPass.text);
        PlayerPrefs.SetString("kUserPassAcct", mUserEmail.text);
        PanelManagerCtrl.MoveBack();
    }
}
