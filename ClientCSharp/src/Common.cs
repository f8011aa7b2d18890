/*
 * Shared delegate signatures for change, switch and avatar-load notifications, plus a small struct
 * that groups agents under a team ID.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

public delegate void MainWeaponchangedHandler();
public delegate void RelationChangedHandler();
public delegate void ValueChangeDelegate();
public delegate void OnSwitchDelegate(string datastring, int index);
public delegate void On_AvatarLoadedDelegate(GameObject loadedAvatar);
public delegate void On_SpecialEditionLoadedDelegate(Material headMat, Material bodyMat);

/// <summary>
/// A struct, so copying it copies TeamID, while both copies still point at the same agents list.
/// </summary>
public struct TeamInfo
{
    public int TeamID;
    public List<Agent> agents;
};
