/*
 * Applies battle-protocol callbacks to the client's game state, which is held in the MainGame
 * singleton's lists of agents (targets), bullets and ground objects, and also updates GameUI and a
 * few other singletons. Every handler first returns if MainGame.Instance is null, then logs its
 * arguments. Most handlers then search targets linearly for an entry with the given id, so a
 * message for an id that is not in targets changes nothing. Agents are set up in
 * On_AgentEnterWorld and On_AgentInfo, and the other handlers update them. Several handlers read
 * shared MainGame fields such as Fog, minePlayer, cur_player and lastPlayerIndex.
 */
using System;
using System.Linq;
using UnityEngine;

namespace ClientCSharp.Logic
{
    /// <summary>
    /// The class holds no fields of its own. Every callback reads and writes singleton state, so
    /// calls can arrive in any order as long as MainGame.Instance exists.
    /// </summary>
    class SessionBattleClient : ProtocolBattle_ICallbackReceiver
    {
        /// <summary>
        /// Finds an agent with this id in targets, or creates one through PlayerCreator if none
        /// exists. It marks that agent as the local player when the character id matches, and for a
        /// Player it loads weapons from the training set or from the room's equipment list.
        /// </summary>
        public void On_AgentEnterWorld(ushort AgentID, Vector2 Position, sbyte AgentType, sbyte SubType, string Name, byte Level, Int32 characterID)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentEnterWorld "
                + AgentID + " (" + Position + ") "
                + AgentType + " " + SubType + " " + Name + " " + Level + " " + characterID);

            // Lifts the agent 0.01 units on y, the same offset On_AgentPosition adds, so spawn
            // points and later position updates line up.
            Position.y += 0.01f;

            // Under fog the server position is discarded, and the agent is parked 100 units left
            // of the level's xMin. On_AgentSetActive uses the same spot for inactive agents.
            if (MainGame.Instance.Fog)
            {
                Position = new Vector2(LevelAttributes.Instance.bounds.xMin - 100, 0);
            }

            Agent bs = null;
            // The loop does not break, so if two entries share the id, the last one wins. An agent
            // found here keeps its current position, because Position is only passed to
            // CreatePlayer.
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                Agent _bs = MainGame.Instance.targets[i];
                if (_bs.id == AgentID)
                    bs = _bs;
            }
            // Recorded before creation so that the wing speed boost below is applied only to a
            // freshly created agent, and a repeated enter for the same id does not multiply
            // walkSpeed again.
            bool createdAgent = bs == null;
            if (bs == null)
            {
                bs = PlayerCreator.Instance.CreatePlayer(
                    AgentID, Position, AgentType, SubType, Name, Level);
            }

            // Runs for both new and existing agents, so a repeated enter message can still assign
            // minePlayer.
            if (PlayerInfomation.Instance.CharacterID == characterID)
                MainGame.Instance.minePlayer = bs;

            if (bs is Player)
            {
                if (PlayerInfomation.Instance.RoomSetting.gameMode.Get() == EGameMode.eGameMode_Train)
                {
                    // The list is cleared first, so after the loop it holds exactly the ten
                    // training weapons.
                    bs.wm.EquipWeapons.Clear();
                    for (int j = 0; j < 10; j++)
                    {
                        // The ids step by 100 from 200101: j = 0 gives 200101, j = 1 gives 200201,
                        // and j = 9 gives 201001.
                        Int32 zombieWeaponID = 200101 + (j * 100);

                        /// 添加武器
                        bs.wm.AddWeapon(zombieWeaponID);
                    }
                }
                else
                {
                    // Room equipment is looked up by the agent's Name string. If no entry is
                    // found, the weapon list is left exactly as it was.
                    SRoomPlayerInfo roomInfo = PlayerInfomation.Instance.GetRoomPlayerInfo(Name);
                    if (roomInfo != null)
                    {
                        // -1 marks an empty weapon slot and 0 is the default skin. Neither slot is
                        // added unless an equipment entry fills it.
                        Int32 weaponId1 = -1, weaponId2 = -1;
                        Int32 skin1 = 0, skin2 = 0;
                        // The list is cleared even when neither slot is filled or the AgentType
                        // check below fails, so the Player can end up with no weapons.
                        bs.wm.EquipWeapons.Clear();
                        // Part 0 fills the first slot, part 1 the second slot, and part 7 sets
                        // wings. Other parts are ignored, and if a part appears twice, the later
                        // entry overwrites the earlier one.
                        foreach (SPlayerSimpleEquipment tempEquip in roomInfo.simpleEquipmentlist)
                        {
                            if (tempEquip.part == 0)
                            {
                                weaponId1 = tempEquip.itemID;
                                skin1 = tempEquip.itemSkin;
                            }
                            else if (tempEquip.part == 1)
                            {
                                weaponId2 = tempEquip.itemID;
                                skin2 = tempEquip.itemSkin;
                            }
                            else if (tempEquip.part == 7)
                            {
                                // WingType keeps the last two decimal digits of the item id, for
                                // example 70123 gives 23. A newly created agent outside gameType 5
                                // also gets walkSpeed multiplied by 1.5, for example 4 becomes 6.
                                Player player = (bs as Player);
                                player.WingType = tempEquip.itemID % 100;
                                //如果是组队模式，不加速
                                if (createdAgent && PlayerInfomation.Instance.RoomSetting != null && PlayerInfomation.Instance.RoomSetting.gameType.Get() != 5)
                                    bs.pc.movement.walkSpeed *= 1.5f;
                            }
                        }
                        // Weapons are added here only when AgentType equals AGENT_INVALID, while
                        // On_AgentInfo adds weapons only when agentType is not AGENT_INVALID. The
                        // two handlers therefore fill weapons under opposite conditions.
                        // AddWeapon's return value receives the skin.
                        if (weaponId1 != -1 && AgentType == (int)Agent.AGENT_TYPE.AGENT_INVALID)
                        {
                            bs.wm.AddWeapon(weaponId1).WeaponSkin = skin1;
                        }
                        if (weaponId2 != -1 && AgentType == (int)Agent.AGENT_TYPE.AGENT_INVALID)
                        {
                            bs.wm.AddWeapon(weaponId2).WeaponSkin = skin2;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets team, health, action points, turn delay and weapons for the first agent in targets
        /// with this id.
        /// </summary>
        public void On_AgentInfo(ushort AgentID, byte TeamID, ushort AgentHeath, ushort AgentAP, Int32 FirstWeaponID, Int32 SecondWeaponID, float FirstDelay)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentInfo "
                + AgentID + " " + TeamID + " " + AgentHeath + " " + AgentAP + " " + FirstWeaponID + " " + SecondWeaponID + " " + FirstDelay);
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                Agent bs = MainGame.Instance.targets[i];

                if (bs.id == AgentID)
                {
                    // TeamID is used directly as an index into TeamList, so it must be within that
                    // list's range.
                    bs.SetTeam(TeamID);

                    // The Contains check stops repeated info messages from adding the same agent
                    // to a team twice. Only Player agents are added to team lists.
                    if (bs is Player && !MainGame.Instance.TeamList[TeamID].agents.Contains(bs))
                        MainGame.Instance.TeamList[TeamID].agents.Add(bs);

                    // Maximum and current values are both set, so each info message fully refills
                    // health and action points.
                    bs.MaxHealth = AgentHeath;
                    bs.health = AgentHeath;
                    bs.MaxActionPoint = AgentAP;
                    bs.ActionPoint = AgentAP;
                    bs.delay = FirstDelay;

                    if (bs.agentType != (sbyte)Agent.AGENT_TYPE.AGENT_INVALID)
                    {
                        bs.wm.EquipWeapons.Clear();
                        // -1 marks an empty slot. Only the ids that are present are added, in
                        // first-then-second order, after the list is cleared.
                        if (FirstWeaponID != -1)
                        {
                            bs.wm.AddWeapon(FirstWeaponID);
                        }
                        if (SecondWeaponID != -1)
                        {
                            bs.wm.AddWeapon(SecondWeaponID);
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Switches the weapon of the first agent with this id. The weapon UI is refreshed only
        /// when that agent is the local one.
        /// </summary>
        public void On_AgentSelectWeapon(ushort AgentID, sbyte WeaponIndex)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentSelectWeapon " + AgentID + " " + WeaponIndex);

            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID)
                {
                    MainGame.Instance.targets[i].wm.SelectWeapon(WeaponIndex);
                    if (MainGame.Instance.targets[i].isMine())
                        GameUI.Instance.WeaponSetup(MainGame.Instance.targets[i]);
                    break;
                }
            }
        }
        public void On_StartIntroduction()
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_StartIntroduction ");
            // The game is told to start the introduction first, then the UI.
            MainGame.Instance.StartIntroduction();
            GameUI.Instance.StartIntroduction();
        }
        /// <summary>
        /// The Flag bits work as follows. 0x01 makes a remote agent face right, otherwise left.
        /// 0x02 sets moving. 0x04 skips the path queue and places remote agents directly. 0x08 asks
        /// to hide enemies under fog. For example, Flag 0x03 queues a path point, faces right and
        /// sets moving.
        /// </summary>
        public void On_AgentPosition(ushort AgentID, Vector2 Position, sbyte Flag)
        {
            if (MainGame.Instance == null)
                return;

            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                Agent bs = MainGame.Instance.targets[i];
                // Inactive agents are skipped, so an agent parked off-map by On_AgentSetActive
                // stays there until it is made active again.
                if (bs.id == AgentID
                        && bs.AgentActive)
                {
                    // z is always 0, and y gets the same 0.01 lift used in On_AgentEnterWorld.
                    Vector3 tmpVec = new Vector3(Position.x, Position.y + 0.01f, 0);

                    if ((Flag & 0x04) == 0)
                    {
                        // When bit 0x04 is clear, the position is queued on the path controller
                        // instead of being set directly. This happens for local and remote agents
                        // alike.
                        bs.pc.AddNewPoint(tmpVec);
                    }

                    if (bs.isMine() == false)
                    {
                        if ((Flag & 0x01) != 0)
                        {
                            bs.pc.movement.direction = new Vector3(1, 0, 0);
                        }
                        else
                        {
                            bs.pc.movement.direction = new Vector3(-1, 0, 0);
                        }

                        if ((Flag & 0x04) != 0)
                        {
                            bs.mTrans.position = tmpVec;
                        }

                        if ((Flag & 0x08) != 0)
                        {
                            // Hiding after 2.5 seconds applies only under fog, and only to agents
                            // whose team differs from minePlayer's team.
                            if (MainGame.Instance.Fog && bs.teamId != MainGame.Instance.minePlayer.teamId)
                                bs.HideAfterSec(2.5f);
                        }
                    }
                    else if (bs.IsControllable()) //is mine
                    {
                        // A local agent that is controllable is placed at the server position on
                        // every update, whether or not a path point was queued. A local agent that
                        // is not controllable only gets the queued point.
                        bs.mTrans.position = tmpVec;
                    }

                    // Bit 0x02 sets the moving state for every matching agent, local ones
                    // included.
                    if ((Flag & 0x02) != 0)
                    {
                        bs.SetMoving(true);
                    }
                    else
                    {
                        bs.SetMoving(false);
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// The first new-round message also starts the game if it has not started yet. The round
        /// number is set in both cases.
        /// </summary>
        public void On_NewRound(ushort CurRound)
        {
            if (MainGame.Instance == null)
            {
                return;
            }

            LogManager.Log_Debug("On_NewRound " + CurRound);
            if (MainGame.Instance.GameStart == false)
            {
                MainGame.Instance.StartGame();
            }
            MainGame.Instance.SetRound(CurRound);
        }
        /// <summary>
        /// lastPlayerIndex indexes targets, and -1 means there is no previous player. The delay is
        /// written to that entry before NextPlayer is called.
        /// </summary>
        public void On_NextPlayer(float PrevPlayerDelay)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_NextPlayer " + PrevPlayerDelay);
            if (MainGame.Instance.lastPlayerIndex != -1)
            {
                MainGame.Instance.targets[MainGame.Instance.lastPlayerIndex].delay = PrevPlayerDelay;
            }
            MainGame.Instance.NextPlayer();
        }
        /// <summary>
        /// SetCurrentPlayer takes an index into targets rather than an agent id.
        /// </summary>
        public void On_SetCurrentPlayer(ushort AgentID)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_SetCurrentPlayer " + AgentID);
            // Id 0 means no current player and maps to index -1. An id that is not found leaves
            // the current player unchanged.
            if (AgentID == 0)
            {
                MainGame.Instance.SetCurrentPlayer(-1);
                return;
            }
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID)
                {
                    MainGame.Instance.SetCurrentPlayer(i);
                    break;
                }
            }
        }
        /// <summary>
        /// Passes the signed delta, the sender and the change type cast to HEALTH_CHANGE_TYPE to
        /// the first matching agent's HPChange.
        /// </summary>
        public void On_AgentHPChange(ushort AgentID, short HPDelta, ushort SenderID, sbyte ChangeType)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentHPChange " + AgentID + " " + HPDelta + " " + SenderID + " " + ChangeType);
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID)
                {
                    MainGame.Instance.targets[i].HPChange(HPDelta, SenderID, (Agent.HEALTH_CHANGE_TYPE)ChangeType);
                    break;
                }
            }
        }
        /// <summary>
        /// Despite the handler's name, the value received replaces ActionPoint rather than being
        /// added to it.
        /// </summary>
        public void On_AgentAPChange(ushort AgentID, short currentAP)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentAPChange " + AgentID + " " + currentAP);
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID)
                {
                    MainGame.Instance.targets[i].ActionPoint = currentAP;
                    break;
                }
            }
        }
        /// <summary>
        /// AgentID is not used for the lookup. The shot is always fired from the current weapon of
        /// MainGame's cur_player.
        /// </summary>
        public void On_AgentShoot(ushort AgentID, Vector2 Position, Vector2 Vel, byte BufferType, byte Duration, ushort BulletID)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentShoot " + AgentID + " "
                + Position + " " + Vel + " " + BufferType + " " + Duration + " " + BulletID);
            Agent bs = MainGame.Instance.cur_player;
            bs.wm.GetCurrentWeapon().ShootServer(Position, Vel, (Agent.BF_TYPE)BufferType, Duration, BulletID);

            // The shooter turns toward the shot position if it faces away or has no x direction.
            // For example, a shooter at x = 10 facing -1 with a shot at x = 12 gives sign 1 and
            // product -1, so it turns to +1. An equal x gives sign -1.
            float sign = Position.x - bs.mTrans.position.x > 0 ? 1 : -1;
            if (sign * bs.pc.movement.direction.x <= 0)
            {
                bs.pc.movement.direction = new Vector3(sign, 0, 0);
            }
        }
        /// <summary>
        /// Only Player agents can use cards. Other agent types with the id are skipped.
        /// </summary>
        public void On_AgentUseCard(ushort AgentID, sbyte CardIndex, sbyte CardType)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentUseCard " + AgentID + " " + CardIndex + " " + CardType);
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID && MainGame.Instance.targets[i] is Player)
                {
                    Player player = (Player)MainGame.Instance.targets[i];
                    player.UseCard(CardIndex, CardType);
                    break;
                }
            }
        }
        /// <summary>
        /// Every bullet with this id is updated, because the loop does not break.
        /// </summary>
        public void On_BulletPosition(ushort BulletID, Vector2 Position, float Angle)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_BulletPosition " + BulletID + " " + Position + " " + Angle);
            for (int i = 0; i < MainGame.Instance.bullets.Count; i++)
            {
                Bullet bullet = MainGame.Instance.bullets[i];
                if (bullet.id == BulletID)
                {
                    // Rolling bullets append the point and angle to Path and PathAngle, which
                    // keeps the two lists the same length. Other bullets are placed at once with a
                    // rotation around z in degrees.
                    if (bullet is RollingBullet)
                    {
                        RollingBullet RB = (RollingBullet)bullet;
                        RB.Path.Add(Position);
                        RB.PathAngle.Add(Angle);
                    }
                    else
                    {
                        bullet.mTrans.position = Position;
                        bullet.mTrans.rotation = Quaternion.Euler(0, 0, Angle);
                    }
                    // Physics velocity is cleared so the engine does not carry the bullet away
                    // from the position the server sent.
                    if (bullet.rigidbody)
                    {
                        bullet.rigidbody.velocity = Vector3.zero;
                        bullet.rigidbody.angularVelocity = Vector3.zero;
                    }
                }
            }
        }
        public void On_BulletExplode(ushort BulletID, Vector2 Position)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_BulletExplode " + BulletID + " " + Position);
            // Every bullet with this id explodes at the given position.
            for (int i = 0; i < MainGame.Instance.bullets.Count; i++)
            {
                Bullet bullet = MainGame.Instance.bullets[i];
                if (bullet.id == BulletID)
                {
                    bullet.Explode(Position);
                }
            }
        }
        /// <summary>
        /// Passes the explode style, cast to EXPLODE_SHAPE, together with the raw parameter list to
        /// Bullet's static DestroyExplodeShape.
        /// </summary>
        public void On_ExplodeParams(Vector2 Position, sbyte ExplodeStyle, vectorFloat ExplodeParams)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_ExplodeParams " + Position + " " + ExplodeStyle + " " + ExplodeParams.Count);
            Int32 count = ExplodeParams.Count;
            Bullet.DestroyExplodeShape((Bullet.EXPLODE_SHAPE)ExplodeStyle, Position, ExplodeParams);
        }
        public void On_GameFinish(byte WinTeamID, sbyte Flag, Int32 RewardItemID)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_GameFinish " + WinTeamID + " " + Flag + " " + RewardItemID);
            // Hands the winning team, the flag and the reward item to MainGame.EndGame.
            MainGame.Instance.EndGame(WinTeamID, Flag, RewardItemID);
        }
        public void On_TeamGetExperience(byte TeamID, Int32 Experience, byte Level)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_TeamGetExperience " + TeamID + " " + Experience + " " + Level);
            // Only the UI is updated, with no change to game state.
            GameUI.Instance.ShowTeamExp(TeamID, Experience, Level);
        }
        public void On_GroundObjectEnter(
                ushort ObjectID, sbyte Type, Vector2 Position, float Range, Vector2 Vel)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_GroundObjectEnter " + ObjectID + " "
                + Type + " " + Position + " " + Range + " " + Vel);
            // Creation is delegated to MainGame with all the server values.
            MainGame.Instance.SpawnGroundObject(ObjectID, Type, Position, Range, Vel);
        }
        public void On_GroundObjectPosition(ushort ObjectID, Vector2 Position)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_GroundObjectPosition " + ObjectID + " " + Position);
            // Null entries in groundObj are skipped. The first object with the id is moved to the
            // vector built by GetNewVec, and then Stop is called on it.
            for (int i = 0; i < MainGame.Instance.groundObj.Count; i++)
            {
                if (MainGame.Instance.groundObj[i] != null && MainGame.Instance.groundObj[i].id == ObjectID)
                {
                    MainGame.Instance.groundObj[i].mTrans.position =
                        MainGame.Instance.GetNewVec(Position.x, Position.y, 0);
                    MainGame.Instance.groundObj[i].Stop();
                    break;
                }
            }
        }
        public void On_GroundObjectDestroy(ushort ObjectID, Vector2 Position, byte DestroyStyle)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_GroundObjectDestroy " + ObjectID);
            // Position and DestroyStyle are passed through, but only the id is logged.
            MainGame.Instance.DestroyGroundObject(ObjectID, Position, DestroyStyle);
        }
        public void On_AgentAddBuffer(ushort AgentID, sbyte BufferType, float Param)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentAddBuffer " + AgentID + " " + BufferType + " " + Param);
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID)
                {
                    // The sbyte code is cast to BF_TYPE, and the Param meaning depends on that
                    // type.
                    MainGame.Instance.targets[i].AddBuffer((Agent.BF_TYPE)BufferType, Param);
                    break;
                }
            }
        }
        public void On_AgentRemoveBuffer(ushort AgentID, sbyte BufferType)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentRemoveBuffer " + AgentID + " " + BufferType);
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID)
                {
                    // Removal uses the same BF_TYPE cast as On_AgentAddBuffer.
                    MainGame.Instance.targets[i].RemoveBuffer((Agent.BF_TYPE)BufferType);
                    break;
                }
            }
        }
        public void On_WeatherChange(sbyte WeatherType, sbyte Param)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_WeatherChange " + WeatherType + " " + Param);
            // The weather change is dropped when weatherSystem does not test true.
            if (MainGame.Instance.weatherSystem)
            {
                MainGame.Instance.weatherSystem.ChangeWeather(WeatherType, Param);
            }
        }
        public void On_AgentSetActive(ushort AgentID, bool active)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentSetActive " + AgentID + " " + active);
            // Every agent with this id is updated, because the loop does not break. A deactivated
            // agent is moved 100 units left of xMin before the flag is cleared.
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID)
                {
                    if (active == false)
                    {
                        MainGame.Instance.targets[i].mTrans.position = new Vector3(LevelAttributes.Instance.bounds.xMin - 100, 0, 0);
                    }

                    MainGame.Instance.targets[i].AgentActive = active;
                }
            }
        }
        /// <summary>
        /// Marks the matching agent's current weapon as ready and sets TimerGo false. During the
        /// tutorial it also moves step 4 to step 5.
        /// </summary>
        public void On_AgentStartCharging(ushort AgentID)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentStartCharging " + AgentID);
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID)
                {
                    if (MainGame.Instance.inTutorial && MainGame.Instance.TutoralState == 4)
                        MainGame.Instance.TutoralState = 5;
                    MainGame.Instance.TimerGo = false;

                    WeaponBase wp = MainGame.Instance.targets[i].wm.GetCurrentWeapon();
                    // Guards against an agent that has no current weapon.
                    if (wp)
                        wp.Ready = true;
                }
            }
        }
        public void On_AgentSetShootAngle(ushort AgentID, float angle)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentSetShootAngle " + AgentID + " " + angle);
            // Sets the aim angle on every Player with this id. Other agent types are skipped.
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID && MainGame.Instance.targets[i] is Player)
                {
                    Player player = (Player)MainGame.Instance.targets[i];
                    player.CurAimAngle = angle;
                }
            }
        }
        public void On_AgentInGameAchievement(ushort AgentID, byte AchievementID)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentInGameAchievement " + AgentID + " " + AchievementID);
            GameUI.Instance.On_AgentInGameAchievement(AgentID, AchievementID);
        }
        /// <summary>
        /// Animation actions are forwarded only to Players whose health is 0 or below and who have
        /// a ghost object.
        /// </summary>
        public void On_AgentGhostAction(ushort AgentID, Vector2 Position, float AngleY, byte ActionID)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentGhostAction " + AgentID + " " + Position + " " + ActionID);
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID && MainGame.Instance.targets[i] is Player && MainGame.Instance.targets[i].health <= 0.0f)
                {
                    Player player = (Player)MainGame.Instance.targets[i];
                    if (player.MyGhost)
                    {
                        player.MyGhost.PlayerAnimById(Position, AngleY, ActionID);
                    }
                }
            }
        }
        public void On_AgentUpdateInfo(ushort AgentID, byte InfoType, Int32 IntValue, float FloatValue)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentUpdateInfo " + AgentID + " " + InfoType + " " + IntValue + " " + FloatValue);
            // Every agent with the id gets UpdateMyInfo. How the type and the two values are read
            // is up to the agent.
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID)
                {
                    MainGame.Instance.targets[i].UpdateMyInfo(InfoType, IntValue, FloatValue);
                }
            }
        }
        /// <summary>
        /// Looks up text by key = avatarType * 1000 + StringID * 10 + InfoType. For example,
        /// avatarType 3, StringID 12 and InfoType 2 give 3122. The key is distinct for each triple
        /// only while InfoType is below 10 and StringID is below 100.
        /// </summary>
        public void On_AgentSpeak(ushort AgentID, byte InfoType, byte StringID)
        {
            if (MainGame.Instance == null)
                return;

            LogManager.Log_Debug("On_AgentSpeak " + AgentID + " " + InfoType + " " + StringID);
            Agent bs = null;
            for (int i = 0; i < MainGame.Instance.targets.Count; i++)
            {
                if (MainGame.Instance.targets[i].id == AgentID)
                {
                    bs = MainGame.Instance.targets[i];
                    break;
                }
            }

            // An unknown agent id or a missing text key produces no chat output.
            if (bs != null)
            {
                int AvatarType = bs.avatarType;
                int id = AvatarType * 1000 + StringID * 10 + InfoType;
                if (DataManager.Instance.PVETextData.ContainsKey(id))
                {
                    String info;
                    PVETextData tempData = DataManager.Instance.PVETextData[id];
                    // Random.Range with int bounds excludes the upper bound, so any index from 0
                    // to Count - 1 can be picked.
                    int randNo = UnityEngine.Random.Range(0, tempData.Text.Count);
                    info = tempData.Text[randNo];
                    // Each '+'-separated piece is sent as its own chat line, using chat type 10
                    // and an empty sender name.
                    String[] list = info.Split('+');
                    foreach (var item in list)
                    {
                        MenuObject.Instance.On_ChatResponse(
                            new EChatType(10),
                            String.Empty, item);
                    }
                }
            }
        }
    }
}
