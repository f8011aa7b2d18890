/*
 * One row of the server list. Its properties read and write the row's labels and icon, and IP and
 * port are kept in fields. UpdateStatue pings the IP in a coroutine, animates dots in the status
 * label, then picks a signal sprite by latency. Clicking stores the server name and asks GUI_Login
 * to connect to the IP and port.
 */
using UnityEngine;
using System.Collections;

public class GUI_ServerList : MonoBehaviour {
    public NGUILabel serverNameLabel;
    public NGUILabel serverStatusLabel;
    public NGUILabel serverPlayersLabel;
    public NGUISprite serverStatusPic;
    public NGUISprite serverNew;
    public XUIButton serverButton;

    private string mServerIP;
    private string mServerPort;
    private bool isPinging = false;

    public string serverIP
    {
        get { return mServerIP; }
        set { mServerIP = value; }
    }

    public string serverPort
    {
        get { return mServerPort; }
        set { mServerPort = value; }
    }

    public string serverName
    {
        get { return serverNameLabel.text; }
        set { serverNameLabel.text = value; }
    }

    public string serverStatus
    {
       
        // StripSymbols removes NGUI markup, so callers get plain text.
        get { return NGUITools.StripSymbols(serverStatusLabel.text); }
        set { serverStatusLabel.text = value; }
    }

    public int serverPlayers
    {
        get {
            return int.Parse(NGUITools.StripSymbols(serverPlayersLabel.text));
        }
        set { serverPlayersLabel.text = string.Empty; }
    }

    public bool serverNewIcon
    {
        get { return serverNew.enabled; }
        set { serverNew.enabled = value; }
    }

    void Start()
    {
        if (serverButton)
        {
            serverButton.AddClickDelegate(OnChoose);
        }

        // Falls back to the loopback address when no IP was set before Start.
        if (string.IsNullOrEmpty(serverIP))
        {
            serverIP = "127.0.0.1";
        }
    }

    public void UpdateStatue()
    {
        // isPinging stops a second ping coroutine from starting while one is running.
        if (!isPinging)
            StartCoroutine(updateServerPing());
    }

    IEnumerator updateServerPing()
    {
        isPinging = true;
        serverStatusPic.enabled = false;
        serverStatus = "...";

        Ping p = new Ping(serverIP);
        float startTime = Time.realtimeSinceStartup;
        
        // Every 0.5 s a dot is added, cycling "..." to "...." to "....." and back. The 3 s limit
        // is checked after each wait, so a slow ping can run to about 3.5 s.
        do
        {
            yield return new WaitForSeconds(0.5f);
            serverStatus += ".";
            if (serverStatus.Length > 5)
                serverStatus = "...";
        }
        while (!p.isDone && Time.realtimeSinceStartup - startTime < 3.0f);

        serverStatus = string.Empty;
        // A ping that has not finished counts as 3000 ms, which gives the worst sprite.
        int pingTime = 3000;
        if (p.isDone)
            pingTime = p.time;

        
        // 350 ms or less shows s-1 and 600 ms or less shows s-2; for example 420 ms gives s-2.
        // Anything higher gives s-3.
        if (pingTime <= 350)
        {
            serverStatusPic.spriteName = "s-1";
        }
        else if(pingTime <= 600)
        {
            serverStatusPic.spriteName = "s-2";
        }
        else {
            serverStatusPic.spriteName = "s-3";
        }

        serverStatusPic.enabled = true;

        p.DestroyPing();
        // Clearing the flag after DestroyPing lets the next UpdateStatue start a fresh ping.
        isPinging = false;

       
        yield return null;
    }
    void OnChoose(GameObject obj)
    {
        PlayerInfomation.Instance.LoginServerName = serverName;
		GUI_Login.instance.Links2(serverIP,serverPort);
    }
}
