/*
 * Plain holder for one room's ready flag, game type and player limit. isTeam is worked out from
 * the game type on each read.
 */
using UnityEngine;

public class GUI_RoomStatus {
	private bool m_AllPlayersAreReady;

    private EGameType m_GameType = new EGameType();

    /// <summary>
    /// True only for game type codes 1, 3, 4 and 5. Code 2, for example, gives false.
    /// </summary>
    public bool isTeam
    {
        get
        {
            return (GameType.Get() == 1 ||
                    GameType.Get() == 3 ||
                    GameType.Get() == 4 ||
                    GameType.Get() == 5);
        }
    }

    private int m_MaxPlayers;

    public bool AllPlayersAreReady
    {
        get { return m_AllPlayersAreReady; }
        set { m_AllPlayersAreReady = value; }
    }

    public EGameType GameType
    {
        get { return m_GameType; }
        set { m_GameType = value; }
    }

    public int MaxPlayers
    {
        get { return m_MaxPlayers; }
        set { m_MaxPlayers = value; }
    }

}
