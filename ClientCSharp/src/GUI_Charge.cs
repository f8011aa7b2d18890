/*
 * Runs the in-game purchase dialog. A pack button calls Buy, and once the player confirms,
 * queryRechargeNewAPI posts the pack price to the payment server. If the server answers "not
 * enough", the reply's balance and price list fill a list of top-up items. Choosing an item calls
 * Charge, which gets an order id from the server (queryOrderNEWAPI) and starts a Google Play
 * billing purchase carrying that id. The verified purchase is posted back by PostGoogleResponse,
 * and on "ok" the pack purchase is sent again; the flags waitingForBillRequest and
 * isGoogleIABInited, set by the billing init reply, gate CheckPendings and DoChargeGoogle.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;

public class GUI_Charge : MonoBehaviour
{
    /// <summary>
    /// Shown for any reply that is empty or not a recognised success, not only for rejected
    /// credentials.
    /// </summary>
    private static readonly string AUTH_FAIL_STR = "Authorization failed!\nPlease logout then login again!";
    private static readonly string API1 = "https://payments.example/mobile/get_recharge.html";
    private static readonly string API2 = "https://payments.example/mobile/get_order.html";
    /// <summary>
    /// PostGoogleResponse posts the verified signed data and signature to this address.
    /// </summary>
    private static readonly string API3 = "https://payments.example/source/include/mobile_google_result.php";
    private static readonly string API4 = "https://payments.example/source/include/mobile_apple_result.php";

    /// <summary>
    /// The request coroutines post to these: API1_M buys a pack, API2_M creates an order, and
    /// API3_M takes an Apple receipt.
    /// </summary>
    private static readonly string API1_M = "https://payments.example/client.php?mod=recharge&list=true";
    private static readonly string API2_M = "https://payments.example/client.php?mod=order";
    private static readonly string API3_M = "https://payments.example/source/include/mobile_apple_result.php";
    private static readonly string API_S = "https://payments.example/client.php?mod=payment&game=crazyfairies";
    /// <summary>
    /// Passed to IABAndroid.init in Start.
    /// </summary>
    private const string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    /// <summary>
    /// DoChargeGoogle builds product ids from this prefix followed by the whole-number price.
    /// </summary>
    private const string prodID = "com.jalvavio.cf.coins_usd";
    [SerializeField]
    private XUIButton m_CloseBtn;
    [SerializeField]
    private XUIButton m_CloseBtn2;
    [SerializeField]
    private UIPanel m_ChargeSelect;
    [SerializeField]
    private NGUIGrid serverListTable;
    [SerializeField]
    private GUI_ChargeListItem serverListItem;
    [SerializeField]
    private NGUIScrollBar scroll;
    /// <summary>
    /// Set in Awake so top-up list items can reach the dialog; the most recently woken dialog wins.
    /// </summary>
    public static GUI_Charge instance;

    private UIPanel m_Panel;
    /// <summary>
    /// Label of the chosen top-up item, stored by Charge and used as the PayPal checkout
    /// description.
    /// </summary>
    private string mChargeDesc = string.Empty;
    /// <summary>
    /// Order id returned by queryOrderNEWAPI; used as the billing purchase payload and sent along
    /// with Apple receipts.
    /// </summary>
    private string mOrderID = string.Empty;
    /// <summary>
    /// Pack price from Buy. It is reused by every later resend of the pack purchase after a top-up.
    /// </summary>
    private int mPrice = 0;
    /// <summary>
    /// A value of -1 means no low-balance reply has been parsed, so confirming in DoCharge sends
    /// the purchase. Any other value is the parsed balance, and confirming opens the top-up list
    /// instead.
    /// </summary>
    private int mBalanceGap = -1;
    /// <summary>
    /// Flat list of pairs: an even index holds a credit amount and the next index holds its price.
    /// </summary>
    private List<int> chargeList = new List<int>();
    private string singedData = string.Empty;
    private string sinature = string.Empty;

    /// <summary>
    /// Holds the billingSupported answer; it is meaningful only after waitingForBillRequest turns
    /// false.
    /// </summary>
    private bool isGoogleIABInited;
    /// <summary>
    /// True from Start until buyGoogleInitResult runs; CheckPendings and DoChargeGoogle spin on it.
    /// </summary>
    private bool waitingForBillRequest;
       
    void Awake()
    {
        instance = this;
    }

	void Start ()
    {
        m_CloseBtn.AddClickDelegate(CloseDelegate);
        m_CloseBtn2.AddClickDelegate(CloseCharge);

        m_Panel = gameObject.GetComponent<UIPanel>();
        m_Panel.GetTransition(0).AddTransitionEndDelegate(OnStart);

        // Handlers are attached before IABAndroid.init, because init's billingSupportedEvent is
        // what ends the wait below.
        IABAndroidManager.purchaseSucceededEvent += buyGoogleSuccess;
        IABAndroidManager.purchaseSignatureVerifiedEvent += buyGoogleValidate;
        IABAndroidManager.purchaseCancelledEvent += buyGoogleCanceled;
        IABAndroidManager.purchaseFailedEvent += buyGoogleFailed;
        IABAndroidManager.confirmationFailedEvent += buyGoogleConfirmFailed;
        IABAndroidManager.billingSupportedEvent += buyGoogleInitResult;
        IABAndroid.init(key);
        // CheckPendings keeps a wait popup up until buyGoogleInitResult clears this flag.
        waitingForBillRequest = true;
        StartCoroutine(CheckPendings());
        
	}

    void OnDestroy()
    {
        // Stops billing and detaches every handler Start attached, so the static events no longer
        // call into this object.
        IABAndroid.stopBillingService();
        IABAndroidManager.purchaseSucceededEvent -= buyGoogleSuccess;
        IABAndroidManager.purchaseSignatureVerifiedEvent -= buyGoogleValidate;
        IABAndroidManager.purchaseCancelledEvent -= buyGoogleCanceled;
        IABAndroidManager.purchaseFailedEvent -= buyGoogleFailed;
        IABAndroidManager.confirmationFailedEvent -= buyGoogleConfirmFailed;
        IABAndroidManager.billingSupportedEvent -= buyGoogleInitResult;
    }

    public void Refresh()
    {
        // Only prints the login type.
        print(PlayerInfomation.Instance.LoginType);
    }

    private void OnStart(EZTransition trans)
    {
    }

    private void CloseDelegate(GameObject go)
    {
        // Destroys the whole dialog, while CloseCharge, on the second button, only dismisses the
        // top-up list.
        PanelManagerCtrl.DestroyDialog("Charge_Dlg");
    }

    private void CloseCharge(GameObject go)
    {
        m_ChargeSelect.Dismiss();
    }

    public void Buy(int price)
    {
        // Resetting mBalanceGap to -1 makes the confirmation send the purchase rather than reopen
        // the top-up list.
        mPrice = price;
        mBalanceGap = -1;
        GUI_PopUpManager.Instance.ShowSimplePopup("Confirm", "Buy this pack?", DoCharge);
    }

    public void Charge(float price, string desc)
    {
        // Hides the top-up list and starts order creation, which ends in a billing purchase.
        m_ChargeSelect.Dismiss();
        mChargeDesc = desc;
        StartCoroutine(queryOrderNEWAPI(price));
    }

    private void buyPayPalSuccess(string ret)
    {
        // A destroyed MonoBehaviour converts to false, so a handler that is still attached after
        // destruction detaches itself and does nothing.
        if (!this)
        {
            PayPalAndroidManager.paySucceeded -= buyPayPalSuccess;
            return;
        }
        // Gives the external payment time to settle, then resends the pack purchase.
        StartCoroutine(RetryBuy());
    }

    private void buyPayPalCanceled(string ret)
    {
        if (!this)
        {
            PayPalAndroidManager.payCanceled -= buyPayPalCanceled;
            return;
        }
        // Cancelling only removes the wait popup, with no error shown.
        GUI_PopUpManager.Instance.HideWaitPopup();
    }

    private void buyPayPalFailed(string ret)
    {
        if (!this)
        {
            PayPalAndroidManager.payFailed -= buyPayPalFailed;
            return;
        }
        ShowChargeFailed();
    }

    //Google IAB 
    private void buyGoogleValidate(Hashtable ret)
    {
        if (!this)
        {
            IABAndroidManager.purchaseSignatureVerifiedEvent -= buyGoogleValidate;
            return;
        }
        // Both values are kept in fields and posted to the server for crediting.
        singedData = ret["signedData"].ToString();
        sinature = ret["signature"].ToString();
    	StartCoroutine(PostGoogleResponse(singedData, sinature));
    }

    private void buyGoogleSuccess(string ret1, string ret2)
    {
        if (!this)
        {
            IABAndroidManager.purchaseSucceededEvent -= buyGoogleSuccess;
            return;
        }
    }

    private void buyGoogleCanceled(string ret1, string ret2)
    {
        if (!this)
        {
            IABAndroidManager.purchaseCancelledEvent -= buyGoogleCanceled;
            return;
        }
        GUI_PopUpManager.Instance.HideWaitPopup();
    }

    private void buyGoogleFailed(string ret1, string ret2)
    {
        if (!this)
        {
            IABAndroidManager.purchaseFailedEvent -= buyGoogleFailed;
            return;
        }
        ShowChargeFailed();
    }

    private void buyGoogleConfirmFailed(string ret1, string ret2)
    {
        // Pending purchases are confirmed again only once billing has reported itself supported.
        if (!isGoogleIABInited)
        {
            return;
        }
        IABAndroid.confirmPendingPurchases();
    }

    private void buyGoogleInitResult(bool ret)
    {
        if (!this)
        {
            IABAndroidManager.billingSupportedEvent -= buyGoogleInitResult;
            return;
        }
        // Releases every coroutine waiting on this flag; a false result shows the connection
        // error.
        waitingForBillRequest = false;
        isGoogleIABInited = ret;
        if (!ret)
        {
            ShowInitFailed();
        }
    }

    IEnumerator CheckPendings()
    {
        // The wait popup stays up until billing init answers.
        GUI_PopUpManager.Instance.ShowWaitPopup();
        while (waitingForBillRequest)
        {
            yield return null;
        }
        GUI_PopUpManager.Instance.HideWaitPopup();
        if (!isGoogleIABInited)
        {
            yield break;
        }
        // With auto-confirm off, PostGoogleResponse confirms or removes pending purchases itself,
        // after the server has replied.
        IABAndroidManager.autoConfirmPendingPurchases = false;
    }

    //ios 
    private void buyAppleSuccess(string ret)
    {
        if (!this)
        {
            IAPAppleManager.purchaseSucceededEvent -= buyAppleSuccess;
            return;
        }
        // Builds {"receipt-data":"<receipt>"} with the receipt inserted as is; the doubled braces
        // are format escapes.
        string json = string.Format("{{\"receipt-data\":\"{0}\"}}", ret);
        StartCoroutine(PostAppleResponse(json));
    }

    private void buyAppleCanceled()
    {
        if (!this)
        {
            IAPAppleManager.purchaseCancelledEvent -= buyAppleCanceled;
            return;
        }
        GUI_PopUpManager.Instance.HideWaitPopup();
    }

    private void buyAppleFailed()
    {
        if (!this)
        {
            IAPAppleManager.purchaseFailedEvent -= buyAppleFailed;
            return;
        }
        ShowChargeFailed();
    }

    private void DoCharge(PopupEndResult result)
    {
        // Handles both the Buy confirmation and the low-balance popup; any result other than OK
        // does nothing.
        if (result == PopupEndResult.OK)
        {
            if (mBalanceGap == -1)
            {
                StartCoroutine(queryRechargeNewAPI());
            }
            else
            {
                // Resets the scroll to the top, then rebuilds and shows the top-up list from
                // chargeList.
                scroll.scrollValue = 1.0f;
                InitChargeList();
                m_ChargeSelect.BringIn();
            }
        }
    }

    private IEnumerator RetryBuy()
    {
        GUI_PopUpManager.Instance.ShowWaitPopup(string.Empty, "Waiting for the transaction to be done!");
        // Five seconds pass before mBalanceGap is cleared and the pack purchase for mPrice is sent
        // again.
        yield return new WaitForSeconds(5f);
        mBalanceGap = -1;
        StartCoroutine(queryRechargeNewAPI());
    }

    private IEnumerator PostGoogleResponse(string data, string sign)
    {
        GUI_PopUpManager.Instance.ShowWaitPopup(string.Empty, "Waiting for the transaction to be done!");
		// Yields one frame so the wait popup can render before the request starts.
		yield return null;
        WWWForm form = new WWWForm();
        form.AddField("signature", sign);
        form.AddField("data", data);
        LogManager.Log_Debug("Charge info: user:" + PlayerInfomation.Instance.UserID + " Data:" + data + " signature: "+sign);
        WWW wwwPostQuest = new WWW(API3, form);
        yield return wwwPostQuest;
        string desc = string.Empty;
        if (wwwPostQuest.error != null)
        {
            desc = "[ff0000]Server is not reachable at the moment. Transaction is canceled.[-]";
            LogManager.Log_Error("Recahrge error: " + wwwPostQuest.error);
            LogManager.Log_Error("Http response: " + wwwPostQuest.text);
            foreach (var kvp in wwwPostQuest.responseHeaders)
            {
                LogManager.Log_Error("Http header:" + kvp.Key + " Http value:" + kvp.Value);
            }
            LogManager.Log_Error("Http URL :" + wwwPostQuest.url);
            // On a network failure the pending purchases are dropped rather than kept for a later
            // confirmation.
            IABAndroid.removePendingPurchases();
            GUI_PopUpManager.Instance.HideWaitPopup();
            GUI_PopUpManager.Instance.ShowErrorPopup("Error", desc);
        }
        else
        {
            desc = wwwPostQuest.text;
            LogManager.Log_Debug(string.Format("desc: {0}", desc));
            // Pending purchases are confirmed for any reply, but only the exact text "ok"
            // continues to the pack purchase.
            IABAndroid.confirmPendingPurchases();
            if (desc.Equals("ok"))
            {
                // The wait popup stays up through this pause; queryRechargeNewAPI shows it again
                // and later hides it.
                yield return new WaitForSeconds(3);
                mBalanceGap = -1;
				StartCoroutine(queryRechargeNewAPI());
            }
            else
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                LogManager.Log_Error("server response: " + desc);
                GUI_PopUpManager.Instance.ShowErrorPopup("Error", AUTH_FAIL_STR);
            }
        }
        wwwPostQuest.Dispose();
        wwwPostQuest = null;
    }

    /// <summary>
    /// Follows the same flow as PostGoogleResponse, but sends the receipt JSON with mOrderID,
    /// treats only "success" as done, and never touches billing's pending purchases.
    /// </summary>
    private IEnumerator PostAppleResponse(string receipt)
    {
        GUI_PopUpManager.Instance.ShowWaitPopup(string.Empty, "Waiting for the transaction to be done!");
		yield return null;
        WWWForm form = new WWWForm();
        form.AddField("game", "crazyfairies");
        form.AddField("orderID", mOrderID);
        form.AddField("receipt", receipt);        
        LogManager.Log_Debug("Charge info: user:" + PlayerInfomation.Instance.UserID + " Data:" + receipt);
        WWW wwwPostQuest = new WWW(API3_M, form);
        yield return wwwPostQuest;
        string desc = string.Empty;
        if (wwwPostQuest.error != null)
        {
            desc = "[ff0000]Server is not reachable at the moment. Transaction is canceled.[-]";
            LogManager.Log_Error("Recahrge error: " + wwwPostQuest.error);
            LogManager.Log_Error("Http response: " + wwwPostQuest.text);
            foreach (var kvp in wwwPostQuest.responseHeaders)
            {
                LogManager.Log_Error("Http header:" + kvp.Key + " Http value:" + kvp.Value);
            }
            LogManager.Log_Error("Http URL :" + wwwPostQuest.url);
            GUI_PopUpManager.Instance.HideWaitPopup();
            GUI_PopUpManager.Instance.ShowErrorPopup("Error", desc);
        }
        else
        {
            desc = wwwPostQuest.text;
            LogManager.Log_Debug(string.Format("desc: {0}", desc));
            if (desc.Equals("success"))
            {
                yield return new WaitForSeconds(3);
                mBalanceGap = -1;
                StartCoroutine(queryRechargeNewAPI());
            }
            else
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                LogManager.Log_Error("server response: " + desc);
                GUI_PopUpManager.Instance.ShowErrorPopup("Error", AUTH_FAIL_STR);
            }
        }
        wwwPostQuest.Dispose();
        wwwPostQuest = null;
    }

    //New API
    private IEnumerator queryRechargeNewAPI()
    {
        // Sends the pack purchase for mPrice, then branches on the reply's message.
        GUI_PopUpManager.Instance.ShowWaitPopup();
		yield return null;
        WWWForm form = new WWWForm();
        form.AddField("uid", PlayerInfomation.Instance.UserID);
        form.AddField("token", PlayerInfomation.Instance.TokenPayment);
        form.AddField("key", PlayerInfomation.Instance.TokenPaymentKey);
        // Joins the lower-cased login server name with the price, e.g. server "EU1" and mPrice 50
        // give "eu1_50".
        form.AddField("currency", string.Format("{0}_{1}", PlayerInfomation.Instance.LoginServerName.ToLower(), mPrice));
        form.AddField("game", "crazyfairies");
        LogManager.Log_Debug("Charge info: user:" + PlayerInfomation.Instance.UserID + " Out: " + mPrice + " ip&port: " + PlayerInfomation.Instance.LoginServerIp + "@" + PlayerInfomation.Instance.LoginServerPort);
        WWW wwwPostQuest = new WWW(API1_M, form);
        yield return wwwPostQuest;
        string desc = string.Empty;
        if (wwwPostQuest.error != null)
        {
            desc = "[ff0000]Server is not reachable at the moment, Please try again later.[-]";
            LogManager.Log_Error("Recahrge error: " + wwwPostQuest.error);
            LogManager.Log_Error("Http response: " + wwwPostQuest.text);
            foreach (var kvp in wwwPostQuest.responseHeaders)
            {
                LogManager.Log_Error("Http header:" + kvp.Key + " Http value:" + kvp.Value);
            }
            LogManager.Log_Error("Http URL :" + wwwPostQuest.url);
            GUI_PopUpManager.Instance.HideWaitPopup();
            // A network failure only shows a popup; nothing is retried.
            GUI_PopUpManager.Instance.ShowSimplePopup("Failed", desc);
        }
        else
        {
            desc = wwwPostQuest.text;
            LogManager.Log_Debug(string.Format("desc: {0}", desc));
            // An empty body is treated as an authorization failure.
            if (string.IsNullOrEmpty(desc))
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                LogManager.Log_Error("server response: " + desc);
                GUI_PopUpManager.Instance.ShowErrorPopup("Error", AUTH_FAIL_STR);
            }
            else
            {
                JSONObject result = JSONConvert.DeserializeObject(desc);
                // Any token or key in the reply replaces the stored payment credentials, which the
                // next request sends.
                if (result.ContainsKey("token")) PlayerInfomation.Instance.TokenPayment = result["token"].ToString();
                if (result.ContainsKey("key")) PlayerInfomation.Instance.TokenPaymentKey = result["key"].ToString();
                // "success" (in any case) means the pack was bought, "not enough" carries the
                // balance and top-up prices, and any other message is shown as an authorization
                // failure.
                if (result.ContainsKey("message") && result["message"].ToString().Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    mBalanceGap = -1;
                    ShowChargeSuccess();
                }
                else if (result.ContainsKey("message") && result["message"].ToString().Equals("not enough", StringComparison.OrdinalIgnoreCase))
                {
                    // If the surplus value parses, DoCharge on this popup opens the top-up list;
                    // otherwise mBalanceGap is -1 and confirming sends the purchase again.
                    ParseResult(result);
                    GUI_PopUpManager.Instance.HideWaitPopup();
                    // {1} is used twice: it is the credit name for the player's login type.
                    GUI_PopUpManager.Instance.ShowSimplePopup("Failed", string.Format("Your account balance is low.\nYou have [ff0000]{0} {1}[-].\nDo you want to buy some {1}?", mBalanceGap, DataManager.Instance.CreditData[PlayerInfomation.Instance.LoginType].CreditText), new PopUpEndEvent(DoCharge));
                }
                else
                {
                    GUI_PopUpManager.Instance.HideWaitPopup();
                    LogManager.Log_Error("server response: " + desc);
                    GUI_PopUpManager.Instance.ShowErrorPopup("Error", AUTH_FAIL_STR);
                }
            }
        }
        // The request is disposed on every path through the coroutine.
        wwwPostQuest.Dispose();
        wwwPostQuest = null;
    }

    private IEnumerator queryOrderNEWAPI(float price)
    {
        // Asks the server for an order id for a top-up at the given price. A "success" state
        // stores the order in mOrderID and starts the billing purchase, leaving the wait popup up.
        GUI_PopUpManager.Instance.ShowWaitPopup();
		yield return null;
        WWWForm form = new WWWForm();
        form.AddField("uid", PlayerInfomation.Instance.UserID);
        form.AddField("token", PlayerInfomation.Instance.TokenPayment);
        form.AddField("key", PlayerInfomation.Instance.TokenPaymentKey);
        form.AddField("out", string.Format("{0}", price));
        form.AddField("game", "crazyfairies");
        LogManager.Log_Debug("Order info: user:" + PlayerInfomation.Instance.UserID + " Out: " + price);
        WWW wwwPostQuest = new WWW(API2_M, form);
        yield return wwwPostQuest;
        string desc = string.Empty;
        if (wwwPostQuest.error != null)
        {
            desc = "[ff0000]Server is not reachable at the moment, Please wait a moment.[-]";
            LogManager.Log_Error("Recahrge error: " + wwwPostQuest.error);
            LogManager.Log_Error("Http response: " + wwwPostQuest.text);
            foreach (var kvp in wwwPostQuest.responseHeaders)
            {
                LogManager.Log_Error("Http header:" + kvp.Key + " Http value:" + kvp.Value);
            }
            LogManager.Log_Error("Http URL :" + wwwPostQuest.url);
            GUI_PopUpManager.Instance.HideWaitPopup();
            GUI_PopUpManager.Instance.ShowErrorPopup("Error", desc);
        }
        else
        {
            desc = wwwPostQuest.text;
            if (string.IsNullOrEmpty(desc))
            {
                GUI_PopUpManager.Instance.HideWaitPopup();
                LogManager.Log_Error("server response: " + desc);
                GUI_PopUpManager.Instance.ShowErrorPopup("Error", AUTH_FAIL_STR);
            }
            else
            {
                JSONObject result = JSONConvert.DeserializeObject(desc);
                if (result.ContainsKey("token")) PlayerInfomation.Instance.TokenPayment = result["token"].ToString();
                if (result.ContainsKey("key")) PlayerInfomation.Instance.TokenPaymentKey = result["key"].ToString();
                // The state check ignores case, like the message checks in queryRechargeNewAPI.
                if (result.ContainsKey("state") && result["state"].ToString().Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    mOrderID = result["order"].ToString();
                    LogManager.Log_Error("server respons:" + desc);
                    StartCoroutine(DoChargeGoogle(price));
                }
                else
                {
                    GUI_PopUpManager.Instance.HideWaitPopup();
                    LogManager.Log_Error("server response: " + desc);
                    GUI_PopUpManager.Instance.ShowErrorPopup("Error", AUTH_FAIL_STR);
                }
            }
        }
        wwwPostQuest.Dispose();
        wwwPostQuest = null;
    }

    /// <summary>
    /// Parses text such as "20:100,5,200,9" by splitting on ':' and ','. The first field is the
    /// balance, with "null" read as 0, and the rest go into chargeList, giving a gap of 20 and the
    /// list [100,5,200,9].
    /// </summary>
    private void ParseResult(string description)
    {
        if (chargeList == null)
        {
            chargeList = new List<int>();
        }
        chargeList.Clear();
        string[] results = description.Split(new string[] { ":", "," }, StringSplitOptions.RemoveEmptyEntries);
        // Accepts only an odd field count above one, i.e. a balance plus whole pairs; anything
        // else sets mBalanceGap to -1 and leaves chargeList empty.
        if (results.Length > 1 && results.Length % 2 != 0)
        {
            if (results[0] == "null")
            {
                mBalanceGap = 0;
            }
            else
            {
                mBalanceGap = int.Parse(results[0]);
            }
            
            for (int i = 1; i < results.Length; i++)
            {
                chargeList.Add(int.Parse(results[i]));
            }
        }
        else
        {
            mBalanceGap = -1;
        }
    }

    //New API
    private void ParseResult(JSONObject result)
    {
        if (chargeList == null)
        {
            chargeList = new List<int>();
        }
        // The list is cleared first, so a failed parse leaves no stale items.
        chargeList.Clear();
        PlayerInfomation.Instance.TokenPayment = result["token"].ToString();
        PlayerInfomation.Instance.TokenPaymentKey = result["key"].ToString();
        // TryParse writes the surplus into mBalanceGap; if it fails, the else branch sets -1.
        if (int.TryParse(result["surplus"].ToString(), out mBalanceGap))
        {
            if (result.ContainsKey("price_list"))
            {
                // Each price_list entry adds its peppers and then its price, e.g. [{peppers:100,
                // price:5}] gives chargeList [100,5].
                JSONArray jsonArray = (JSONArray)result["price_list"];
                for (int i = 0; i < jsonArray.Count; i++)
                {
                    chargeList.Add(int.Parse(((JSONObject)jsonArray[i])["peppers"].ToString()));
                    chargeList.Add(int.Parse(((JSONObject)jsonArray[i])["price"].ToString()));
                }
            }
        }
        else
        {
            mBalanceGap = -1;
        }
    }

    private void InitChargeList()
    {
        // Old items are removed with DestroyImmediate so they are already gone when Reposition
        // lays out the grid.
        foreach (var child in serverListTable.gameObject.GetComponentsInChildren<GUI_ChargeListItem>())
        {
            if (child && child.gameObject)
            {
                DestroyImmediate(child.gameObject);
            }
        }
        
        // Makes one item per (amount, price) pair, so i advances by two.
        for (int i = 0, count = chargeList.Count; i < count; i += 2)
        {
            var item = NGUITools.AddChild(serverListTable.gameObject, serverListItem.gameObject);
            // Z is set to zero so the new item sits on the grid's plane.
            item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, 0);
            var command = item.GetComponent<GUI_ChargeListItem>();

            // The amount takes the credit name for the login type, and the price takes the name
            // from CreditData[1]; the pair (100, 5) reads "100 <credit> for 5 <credit 1>".
            command.text = string.Format("{0} {2} for {1} {3}", chargeList[i], chargeList[i + 1], DataManager.Instance.CreditData[PlayerInfomation.Instance.LoginType].CreditText, DataManager.Instance.CreditData[1].CreditText);
            // The item later passes this price back to Charge.
            command.price = chargeList[i + 1];
        }
        serverListTable.Reposition();
    }

    private void ShowChargeSuccess()
    {
        GUI_PopUpManager.Instance.HideWaitPopup();
        GUI_PopUpManager.Instance.ShowErrorPopup("Done!", "The gold is in your pocket!");
    }

    private void ShowChargeFailed()
    {
        GUI_PopUpManager.Instance.HideWaitPopup();
        GUI_PopUpManager.Instance.ShowErrorPopup("Failed!", "Transaction failed!\nPlease try again later.");
    }

    private void ShowInitFailed()
    {
        GUI_PopUpManager.Instance.HideWaitPopup();
        GUI_PopUpManager.Instance.ShowErrorPopup("Error!", "Failed to connect to Google Play service!");
    }

    private void DoChargePaypal(float amount)
    {
        // Starts a USD checkout for this amount, carrying mOrderID and the chosen item's label.
        string amt = string.Format("{0}", amount);
        LogManager.Log_Debug("amt: " + amt + " orderid: " + mOrderID);
        PayPalAndroid.init("YOUR_PAYPAL_APP_ID");
        PayPalAndroid.checkOut(amt, "USD", mOrderID, "merchant@payments.example", mChargeDesc, "JalvaVio");
    }

    private IEnumerator DoChargeGoogle(float amount)
    {
        // Waits for billing init, then buys prodID followed by the amount rounded to a whole
        // number by "#." (5f gives the suffix "5"), with mOrderID as payload.
        string amt = string.Format("{0}", amount);
        LogManager.Log_Debug("amt: " + amt + " orderid: " + mOrderID);
        while (waitingForBillRequest)
        {
            yield return null;
        }
        IABAndroid.purchaseProduct(string.Format("{0}{1:#.}", prodID, amount), mOrderID);
    }

    private IEnumerator DoChargeApple(float amount)
    {
        yield break;
    }

    private void DoChargeStandAlone(float amount)
    {
    }
}
