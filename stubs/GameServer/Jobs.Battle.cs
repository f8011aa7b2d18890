// Stand-in game server: the battle a room's start opens (agents, turns, moving and aiming, shots flown with the
// wind, craters and damage, cards, match end and leaving). Requests come on the game connection with the battle
// protocol's method ids; replies use the battle parsers' layouts (ProtocolBattle.cs).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using B = ProtocolBattle_METHOD;
using M = ProtocolGame_METHOD;
using Mathf = UnityEngine.Mathf;
using Vector2 = UnityEngine.Vector2;

namespace GameServer
{
	/// <summary>One unit of a battle: a room member's character, or a robot (no connection) in a bot match or a training room.</summary>
	public class Fighter
	{
		public ushort Id;
		public Connection Client;
		public Character Character;
		public string Name;
		public int Team, Avatar, Level;
		public Vector2 Pos;
		public bool Right = true, Moving;
		public float Angle;
		public int Hp, MaxHp, MaxAp;
		public float Ap;
		public float Delay;
		public readonly List<int> Weapons = new List<int>();
		public int Weapon;
		/// <summary>This turn: the shot is out (or charging started), a card is used.</summary>
		public bool Shot, CardUsed;
		public int Kills, Achievements;
		/// <summary>Left the match (quit or disconnected).</summary>
		public bool Gone;
		/// <summary>A PvE map's monster: its kind (the client's enemy prefab), else -1; and the turns it has had.</summary>
		public int Monster = -1, MonsterTurns;
		public bool Alive { get { return Hp > 0 && !Gone; } }
		public WeaponItemData Gun { get { return ItemManager.Instance.WeaponItems[Weapons[Weapon]]; } }
	}

	/// <summary>A running match: its fighters, whose turn it is (the living fighter with the least delay), the round,
	/// the wind, and the craters cut into the ground.</summary>
	public class Battle
	{
		// The ground every map scene stands on (the host builds each "<map>m" scene with it): x -50..50, y -20..0.
		public const float Left = -50f, Right = 50f, Top = 0f, Bottom = -20f;
		public const float Gravity = 10f, MoveCost = 10f;
		public Room Room;
		public int MapId;
		public readonly List<Fighter> Fighters = new List<Fighter>();
		public readonly HashSet<Connection> Ready = new HashSet<Connection>();
		public bool Started, Over;
		public Fighter Current;
		public int Round, TurnsInRound, Turn;
		public int Wind;
		public ushort NextBullet = 1;
		/// <summary>Craters: x, y and radius.</summary>
		public readonly List<float[]> Craters = new List<float[]>();
		/// <summary>Ground objects (the coins fallen fighters leave) by id, and whether fog lies on the field.</summary>
		public readonly Dictionary<ushort, Vector2> Coins = new Dictionary<ushort, Vector2>();
		public ushort NextObject = 1;
		public bool Fog;
		public Random Rng;

		public bool Solid(Vector2 p)
		{
			if (p.x < Left || p.x > Right || p.y > Top || p.y < Bottom) return false;
			foreach (float[] c in Craters)
				if ((p.x - c[0]) * (p.x - c[0]) + (p.y - c[1]) * (p.y - c[1]) < c[2] * c[2]) return false;
			return true;
		}

		public Fighter Of(Connection c)
		{
			return Fighters.Find(f => f.Client == c && c != null);
		}
	}

	public partial class Character
	{
		/// <summary>The battle this character fights in, or null.</summary>
		public Battle Battle;

		/// <summary>The weapons of equipment slots 0 and 1 (the bazooka when none): what its fighter holds.</summary>
		public List<int> Weapons()
		{
			List<int> ids = new List<int>();
			foreach (int slot in new[] { 0, 1 })
			{
				SItemInfo item;
				if (Bag(1).TryGetValue(slot, out item) && ItemManager.Instance.WeaponItems.ContainsKey(item.ID)) ids.Add(item.ID);
			}
			if (ids.Count == 0) ids.Add(201101);
			return ids;
		}
	}

	public partial class ServerState
	{
		public readonly List<Battle> Battles = new List<Battle>();
		/// <summary>Real-time pacing of a shot: before the first bullet position, and between positions (0.1 s of flight each).</summary>
		public double ShotDelaySeconds = 0.3, ShotStepSeconds = 0.02;
		/// <summary>A turn nobody acts on ends after this long (the client's MainGame.TimeForRound); a robot thinks this long before its shot.</summary>
		public double TurnSeconds = 12, RobotSeconds = 0.3;
	}

	public partial class StandInServer
	{
		partial void RegisterBattle()
		{
			On(B.uMethodID_ImReady, ImReady);
			On(B.uMethodID_AgentTryMove, AgentTryMove);
			On(B.uMethodID_AgentSwitchDirection, AgentSwitchDirection);
			On(B.uMethodID_RotateShootAngle, RotateShootAngle);
			On(B.uMethodID_StartCharging, StartCharging);
			On(B.uMethodID_AgentTryShoot, AgentTryShoot);
			On(B.uMethodID_AgentSkip, (c, r) => { Fighter f = OnTurn(c); if (f != null && !f.Shot) EndTurn(f.Client.Character.Battle, 60f); });
			On(B.uMethodID_AgentTrySwitchWeapon, (c, r) => SwitchWeapon(c, -1));
			On(B.uMethodID_AgentTrainingWeapon, (c, r) => SwitchWeapon(c, r.ReadByte()));
			On(B.uMethodID_AgentTryUseCard, (c, r) => UseCard(c, r.ReadInt8(), null));
			On(B.uMethodID_AgentTryUseCardPosition, (c, r) => { sbyte i = r.ReadInt8(); UseCard(c, i, new Vector2(r.ReadFloat(), r.ReadFloat())); });
			On(B.uMethodID_TryGhostAction, TryGhostAction);
			On(B.uMethodID_AgentTutorialState, (c, r) => r.ReadByte());	// hint progress only: no reply
			On(B.uMethodID_AgentJump, (c, r) => { });	// never sent by the client
			// Leaving the room during a match quits the match first (the rooms area then takes the player out).
			RequestHandler leave;
			m_Handlers.TryGetValue(M.uMethodID_LeaveRoom, out leave);
			On(M.uMethodID_LeaveRoom, (c, r) => { Quit(c); if (leave != null) leave(c, r); });
		}

		// ---------------- start ----------------
		/// <summary>The room's match starts: one fighter per member (and per robot), seated by team on the ground.</summary>
		partial void CombatStarting(Room room)
		{
			Battle b = new Battle { Room = room, MapId = room.CombatMap, Rng = new Random(room.Id * 7919 + room.CombatMap) };
			int[] perTeam = new int[16];
			foreach (RoomMember m in room.Players)
			{
				Fighter f = NewFighter(b, m.Client.Character, Team(room, m.Seat), m.Seat, perTeam);
				f.Client = m.Client;
				m.Client.Character.Battle = b;
			}
			RoomMember master = room.Players.Find(m => m.Client == room.Master);
			for (int i = 0; i < room.Robots && master != null; i++)
			{
				Fighter f = NewFighter(b, master.Client.Character, Team(room, i + 1), i + 1, perTeam);
				f.Name = "Robot";
			}
			int[] kinds;
			if (room.GameMode == EGameMode.eGameMode_PvE && s_Monsters.TryGetValue(room.CombatMap, out kinds))
				for (int i = 0; i < kinds.Length && master != null; i++)
				{
					Fighter f = NewFighter(b, master.Client.Character, 1, room.Players.Count + i, perTeam);
					f.Monster = kinds[i];
					f.Name = "Monster" + (i + 1);
					f.Level = DataManager.Instance.LevelData[room.CombatMap].Level;
					f.MaxHp = f.Hp = 100 + 10 * f.Level;
					f.Weapons.Clear();
					f.Weapons.Add(201101);
				}
			State.Battles.Add(b);
		}

		/// <summary>The monsters a PvE map holds (enemy kinds): the cave's goblins, the castle's lord with a goblin.</summary>
		private static readonly Dictionary<int, int[]> s_Monsters = new Dictionary<int, int[]> { { 101, new[] { 0, 1 } }, { 102, new[] { 2, 0 } } };

		/// <summary>PvE: the players together (team 0) against the map's monsters (team 1).</summary>
		private static int Team(Room room, int seat)
		{
			if (room.GameMode == EGameMode.eGameMode_PvE) return 0;
			return room.IsTeam || room.Quick || room.GameMode != EGameMode.eGameMode_PvP ? (seat < room.Settings.maxNum / 2 ? 0 : 1) : seat;
		}

		/// <summary>HP 100 + 10 a level + the weapons' HP (as Character.Attributes); the character's weapons; team 0 stands on the left.</summary>
		private static Fighter NewFighter(Battle b, Character c, int team, int seat, int[] perTeam)
		{
			Fighter f = new Fighter { Id = (ushort)(b.Fighters.Count + 1), Character = c, Name = c.Name, Team = team, Avatar = c.Avatar, Level = c.Level };
			int k = perTeam[team % 16]++;
			f.Pos = new Vector2(team % 2 == 0 ? -30f + 6f * k + team : 30f - 6f * k - team, Battle.Top);
			f.Right = f.Pos.x < 0f;
			f.Weapons.AddRange(c.Weapons());
			if (b.Room.GameMode == EGameMode.eGameMode_Train)	// the ten practice weapons every training fighter holds
			{
				f.Weapons.Clear();
				for (int j = 0; j < 10; j++) f.Weapons.Add(200101 + j * 100);
			}
			f.MaxHp = 100 + 10 * c.Level;
			foreach (int w in f.Weapons) f.MaxHp += ItemManager.Instance.WeaponItems[w].TotalHp;
			f.Hp = f.MaxHp;
			f.Ap = f.MaxAp = 100;
			f.Delay = seat;
			b.Fighters.Add(f);
			return f;
		}

		private static void ToAll(Battle b, int methodId, Action<Packet> payload, Connection except = null)
		{
			foreach (Fighter f in b.Fighters)
				if (f.Client != null && f.Client != except && !f.Gone) f.Client.Send(methodId, payload);
		}

		/// <summary>The client has loaded the map. When every member has, the match begins: the agents enter with their
		/// info and weapon, the wind blows, the introduction runs, round 1 starts and the first fighter gets the turn.</summary>
		private void ImReady(Connection client, Packet request)
		{
			Battle b = client.Character == null ? null : client.Character.Battle;
			if (b == null || b.Started) return;
			b.Ready.Add(client);
			Begin(b);
		}

		private void Begin(Battle b)
		{
			if (b.Started || b.Fighters.Exists(f => f.Client != null && !f.Gone && !b.Ready.Contains(f.Client))) return;
			b.Started = true;
			foreach (Fighter f in b.Fighters)
			{
				Fighter a = f;
				int charId = a.Client == null ? 0 : a.Character.Id;
				sbyte type = (sbyte)(a.Monster >= 0 ? 1 : a.Client == null ? 2 : 0), kind = (sbyte)(a.Monster >= 0 ? a.Monster : a.Avatar);
				int gun = a.Client == null ? a.Weapons[0] : -1, gun2 = a.Client == null && a.Weapons.Count > 1 ? a.Weapons[1] : -1;	// robots and monsters are armed from here
				ToAll(b, B.uMethodID_AgentEnterWorld, p => { p.WriteUshort(a.Id); p.WriteFloat(a.Pos.x); p.WriteFloat(a.Pos.y); p.WriteInt8(type); p.WriteInt8(kind); p.WriteString(a.Name); p.WriteByte((byte)a.Level); p.WriteInt(charId); });
				ToAll(b, B.uMethodID_AgentInfo, p => { p.WriteUshort(a.Id); p.WriteByte((byte)a.Team); p.WriteUshort((ushort)a.MaxHp); p.WriteUshort((ushort)a.MaxAp); p.WriteInt(gun); p.WriteInt(gun2); p.WriteFloat(a.Delay); });
				ToAll(b, B.uMethodID_AgentSelectWeapon, p => { p.WriteUshort(a.Id); p.WriteInt8(0); });
			}
			ChangeWind(b);
			ToAll(b, B.uMethodID_StartIntroduction, null);
			NewRound(b);
			NextTurn(b);
		}

		/// <summary>Wind -5..5 when the room plays with wind (setting bit 1), else none.</summary>
		private static void ChangeWind(Battle b)
		{
			b.Wind = (b.Room.Settings.setting & EGameSetting.eGameSetting_Wind) != 0 ? b.Rng.Next(-5, 6) : 0;
			ToAll(b, B.uMethodID_WeatherChange, p => { p.WriteInt8(1); p.WriteInt8((sbyte)b.Wind); });
		}

		/// <summary>Pushes a weather change (type, param) to the battle's players.</summary>
		public void PushWeather(Battle b, sbyte type, sbyte param) { lock (State) ToAll(b, B.uMethodID_WeatherChange, p => { p.WriteInt8(type); p.WriteInt8(param); }); }

		/// <summary>Every third round fog lies on the field (weather 2); it lifts the round after.</summary>
		private static void NewRound(Battle b)
		{
			b.Round++;
			b.TurnsInRound = 0;
			ToAll(b, B.uMethodID_NewRound, p => p.WriteUshort((ushort)b.Round));
			if (b.Fog == (b.Round % 3 == 0)) return;
			b.Fog = !b.Fog;
			ToAll(b, B.uMethodID_WeatherChange, p => { p.WriteInt8(2); p.WriteInt8((sbyte)(b.Fog ? 1 : 0)); });
		}

		// ---------------- turns ----------------
		/// <summary>The sender's fighter when it has the turn, else null.</summary>
		private static Fighter OnTurn(Connection client)
		{
			Battle b = client.Character == null ? null : client.Character.Battle;
			Fighter f = b == null ? null : b.Of(client);
			return f != null && b.Started && !b.Over && b.Current == f && f.Alive ? f : null;
		}

		/// <summary>The turn passes: the player's delay grows by what the turn cost (and half the AP spent); after every
		/// living fighter has had a turn a new round starts with new wind.</summary>
		private void EndTurn(Battle b, float delay)
		{
			Fighter done = b.Current;
			done.Delay += delay + (done.MaxAp - done.Ap) * 0.5f;
			if (Finished(b)) return;
			if (++b.TurnsInRound >= b.Fighters.FindAll(f => f.Alive).Count)
			{
				ChangeWind(b);
				NewRound(b);
			}
			NextTurn(b);
		}

		/// <summary>The living fighter with the least delay gets the turn (SetCurrentPlayer); then NextPlayer carries the
		/// new delay of the fighter whose turn ended, and the client starts the new player's turn (AP full again).</summary>
		private void NextTurn(Battle b)
		{
			float prevDelay = b.Current == null ? 0f : b.Current.Delay;
			Fighter next = null;
			foreach (Fighter f in b.Fighters)
				if (f.Alive && (next == null || f.Delay < next.Delay)) next = f;
			b.Current = next;
			next.Shot = next.CardUsed = false;
			next.Ap = next.MaxAp;
			int turn = ++b.Turn;
			ToAll(b, B.uMethodID_SetCurrentPlayer, p => p.WriteUshort(next.Id));
			ToAll(b, B.uMethodID_NextPlayer, p => p.WriteFloat(prevDelay));
			if (next.Monster >= 0) Speak(b, next);
			if (next.Client == null)
				Later(State.RobotSeconds, () => { if (b.Turn == turn && !b.Over) RobotShot(b, next); });
			Later(State.TurnSeconds, () => { if (b.Turn == turn && !b.Over && !next.Shot) EndTurn(b, 60f); });
		}

		/// <summary>A monster's n-th turn: it says its n-th line (info type 1) when PVETexts has one for its kind.</summary>
		private static void Speak(Battle b, Fighter monster)
		{
			byte line = (byte)Math.Min(++monster.MonsterTurns, 99);
			if (DataManager.Instance.PVETextData.ContainsKey(monster.Monster * 1000 + line * 10 + 1))
				ToAll(b, B.uMethodID_AgentSpeak, p => { p.WriteUshort(monster.Id); p.WriteByte(1); p.WriteByte(line); });
		}

		private void Later(double seconds, Action action)
		{
			Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(t => { lock (State) action(); });
		}

		// ---------------- move, face, aim ----------------
		/// <summary>position, state bits (1 faces right, 2 moving). Moving costs 10 AP a unit along the ground; a move
		/// beyond the AP left is cut short and the mover is put back where it stops (the others see it and its AP).</summary>
		private void AgentTryMove(Connection client, Packet request)
		{
			Vector2 to = new Vector2(request.ReadFloat(), request.ReadFloat());
			sbyte state = request.ReadInt8();
			Fighter f = OnTurn(client);
			if (f == null) return;
			Battle b = client.Character.Battle;
			to.x = Mathf.Clamp(to.x, Battle.Left, Battle.Right);
			float dist = Mathf.Abs(to.x - f.Pos.x), reach = f.Ap / Battle.MoveCost;
			bool cut = dist > reach + 0.05f;
			if (cut) to.x = f.Pos.x + Math.Sign(to.x - f.Pos.x) * reach;
			f.Ap = cut ? 0f : Mathf.Max(0f, f.Ap - dist * Battle.MoveCost);
			f.Pos = to;
			f.Right = (state & 1) != 0;
			f.Moving = (state & 2) != 0 && !cut;
			SendPosition(b, f, cut ? null : client);
			short ap = (short)Math.Round(f.Ap);
			ToAll(b, B.uMethodID_AgentAPChange, p => { p.WriteUshort(f.Id); p.WriteShort(ap); }, cut ? null : client);
		}

		private static void SendPosition(Battle b, Fighter f, Connection except)
		{
			sbyte flags = (sbyte)((f.Right ? 1 : 0) | (f.Moving ? 2 : 0));
			ToAll(b, B.uMethodID_AgentPosition, p => { p.WriteUshort(f.Id); p.WriteFloat(f.Pos.x); p.WriteFloat(f.Pos.y); p.WriteInt8(flags); }, except);
		}

		/// <summary>direction: -1 left, 1 right; the others see the fighter turn.</summary>
		private void AgentSwitchDirection(Connection client, Packet request)
		{
			sbyte dir = request.ReadInt8();
			Fighter f = OnTurn(client);
			if (f == null) return;
			f.Right = dir > 0;
			SendPosition(client.Character.Battle, f, client);
		}

		/// <summary>angle in degrees, -90..90 above the facing.</summary>
		private void RotateShootAngle(Connection client, Packet request)
		{
			float angle = Mathf.Clamp(request.ReadFloat(), -90f, 90f);
			Fighter f = OnTurn(client);
			if (f == null) return;
			f.Angle = angle;
			ToAll(client.Character.Battle, B.uMethodID_AgentSetShootAngle, p => { p.WriteUshort(f.Id); p.WriteFloat(angle); }, client);
		}

		// ---------------- charge and fire ----------------
		private void StartCharging(Connection client, Packet request)
		{
			Fighter f = OnTurn(client);
			if (f == null || f.Shot) return;
			ToAll(client.Character.Battle, B.uMethodID_AgentStartCharging, p => p.WriteUshort(f.Id));
		}

		/// <summary>position (the gun point, within 3 of the fighter), direction, power 0..1 of the weapon's full charge.
		/// The bullet leaves at the weapon's speed times the power.</summary>
		private void AgentTryShoot(Connection client, Packet request)
		{
			Vector2 from = new Vector2(request.ReadFloat(), request.ReadFloat());
			Vector2 dir = new Vector2(request.ReadFloat(), request.ReadFloat());
			float power = Mathf.Clamp01(request.ReadFloat());
			Fighter f = OnTurn(client);
			if (f == null || f.Shot || (from - f.Pos).magnitude > 3f || dir.sqrMagnitude < 1e-6f) return;
			Shoot(client.Character.Battle, f, from, dir.normalized * (f.Gun.Speed * power));
		}

		/// <summary>A robot throws at 45 degrees toward the nearest enemy, as hard as reaches it on flat ground.</summary>
		private void RobotShot(Battle b, Fighter robot)
		{
			Fighter target = null;
			foreach (Fighter f in b.Fighters)
				if (f.Alive && f.Team != robot.Team && (target == null || Mathf.Abs(f.Pos.x - robot.Pos.x) < Mathf.Abs(target.Pos.x - robot.Pos.x))) target = f;
			if (target == null) return;
			float dx = target.Pos.x - robot.Pos.x, speed = Mathf.Min(Mathf.Sqrt(Battle.Gravity * Mathf.Abs(dx)), robot.Gun.Speed);
			Shoot(b, robot, robot.Pos + new Vector2(0f, 1f), new Vector2(Math.Sign(dx), 1f).normalized * speed);
		}

		private void Shoot(Battle b, Fighter f, Vector2 from, Vector2 vel)
		{
			f.Shot = true;
			WeaponItemData gun = f.Gun;
			ushort id = b.NextBullet++;
			ToAll(b, B.uMethodID_AgentShoot, p => { p.WriteUshort(f.Id); p.WriteFloat(from.x); p.WriteFloat(from.y); p.WriteFloat(vel.x); p.WriteFloat(vel.y); p.WriteByte(0); p.WriteByte((byte)gun.BulletTime); p.WriteUshort(id); });
			List<Vector2> path = new List<Vector2>();
			bool landed = Fly(b, f, from, vel, gun.BulletTime, path);
			PlayShot(b, f, gun, id, path, landed, 0);
		}

		/// <summary>
		/// The bullet's flight in 0.02 s steps: gravity 10 down and the wind split along the launch direction as the
		/// client splits it (w/2 * (cos², sin·cos)). It stops on a fighter (other than the shooter), in the ground, out
		/// of the level, or when its time is up. Keeps a point per 0.1 s and the end; true when it ends inside the level.
		/// </summary>
		public static bool Fly(Battle b, Fighter shooter, Vector2 p, Vector2 v, float life, List<Vector2> path)
		{
			float sq = v.sqrMagnitude;
			Vector2 wind = sq > 0f ? new Vector2(v.x * v.x / sq, v.x * v.y / sq) * (b.Wind * 0.5f) : Vector2.zero;
			const float dt = 0.02f;
			for (int step = 1; step * dt <= life; step++)
			{
				v += new Vector2(wind.x, wind.y - Battle.Gravity) * dt;
				p += v * dt;
				if (p.x < Battle.Left - 10f || p.x > Battle.Right + 10f || p.y < Battle.Bottom - 10f) { path.Add(p); return false; }
				bool hit = b.Solid(p) || b.Fighters.Exists(f => f != shooter && f.Alive && (p - f.Pos - new Vector2(0f, 1f)).magnitude < 1f);
				if (hit || step % 5 == 0) path.Add(p);
				if (hit) return true;
			}
			if (path.Count == 0 || path[path.Count - 1] != p) path.Add(p);
			return true;
		}

		/// <summary>Sends the bullet's points paced in real time, then the explosion.</summary>
		private void PlayShot(Battle b, Fighter f, WeaponItemData gun, ushort id, List<Vector2> path, bool landed, int i)
		{
			Later(i == 0 ? State.ShotDelaySeconds : State.ShotStepSeconds, () =>
			{
				if (b.Over) return;
				if (i < path.Count - 1)
				{
					Vector2 at = path[i], next = path[i + 1];
					float angle = Mathf.Atan2(next.y - at.y, next.x - at.x) * Mathf.Rad2Deg;
					ToAll(b, B.uMethodID_BulletPosition, p => { p.WriteUshort(id); p.WriteFloat(at.x); p.WriteFloat(at.y); p.WriteFloat(angle); });
					PlayShot(b, f, gun, id, path, landed, i + 1);
					return;
				}
				Explode(b, f, gun, id, path[path.Count - 1], landed);
			});
		}

		/// <summary>
		/// The bullet bursts: a crater of the weapon's range is cut (a 12-point circle, shape 1) and every living fighter
		/// within range + 1 of it loses the weapon's attack, half of it at the edge. A kill gives the shooter's team
		/// experience (10 a level of the fallen) and the shooter achievement 6. A fall shakes the field (weather 4) and
		/// leaves a coin for the ghosts where the fighter fell; coins over a crater drop to the ground below. Then the
		/// match ends or the turn passes.
		/// </summary>
		private void Explode(Battle b, Fighter shooter, WeaponItemData gun, ushort id, Vector2 at, bool inside)
		{
			ToAll(b, B.uMethodID_BulletExplode, p => { p.WriteUshort(id); p.WriteFloat(at.x); p.WriteFloat(at.y); });
			if (inside)
			{
				float r = gun.Range;
				b.Craters.Add(new[] { at.x, at.y, r });
				ToAll(b, B.uMethodID_ExplodeParams, p => { p.WriteFloat(at.x); p.WriteFloat(at.y); p.WriteInt8((sbyte)Bullet.EXPLODE_SHAPE.SHAPE_CIRCLE); vectorFloat v = new vectorFloat(); v.Add(r); v.Add(r); vectorFloat.Write(p, v); });
				foreach (Fighter f in b.Fighters)
				{
					float d = (f.Pos + new Vector2(0f, 1f) - at).magnitude;
					if (!f.Alive || d > r + 1f) continue;
					int damage = Math.Min(f.Hp, (int)Math.Round(gun.TotalAttack * (1f - 0.5f * d / (r + 1f))));
					f.Hp -= damage;
					Fighter hit = f;
					ToAll(b, B.uMethodID_AgentHPChange, p => { p.WriteUshort(hit.Id); p.WriteShort((short)-damage); p.WriteUshort(shooter.Id); p.WriteInt8((sbyte)Agent.HEALTH_CHANGE_TYPE.HC_TYPE_DAMAGE_PHYSICS); });
					if (f.Hp > 0) continue;
					ToAll(b, B.uMethodID_WeatherChange, p => { p.WriteInt8(4); p.WriteInt8(0); });
					ushort coin = b.NextObject++;
					b.Coins[coin] = f.Pos;
					ToAll(b, B.uMethodID_GroundObjectEnter, p => { p.WriteUshort(coin); p.WriteInt8(4); p.WriteFloat(hit.Pos.x); p.WriteFloat(hit.Pos.y); p.WriteFloat(1f); p.WriteFloat(0f); p.WriteFloat(0f); });
					if (f.Team == shooter.Team) continue;
					shooter.Kills++;
					shooter.Achievements++;
					ToAll(b, B.uMethodID_TeamGetExperience, p => { p.WriteByte((byte)shooter.Team); p.WriteInt(10 * hit.Level); p.WriteByte((byte)hit.Level); });
					ToAll(b, B.uMethodID_AgentInGameAchievement, p => { p.WriteUshort(shooter.Id); p.WriteByte(6); });
				}
				foreach (ushort id2 in new List<ushort>(b.Coins.Keys))
				{
					Vector2 c = b.Coins[id2], to = c;
					while (to.y > Battle.Bottom && !b.Solid(to - new Vector2(0f, 0.05f))) to.y -= 0.05f;
					if (to == c) continue;
					b.Coins[id2] = to;
					ToAll(b, B.uMethodID_GroundObjectPosition, p => { p.WriteUshort(id2); p.WriteFloat(to.x); p.WriteFloat(to.y); });
				}
			}
			if (!Finished(b) && b.Current == shooter) EndTurn(b, 100f);
		}

		// ---------------- weapons and cards ----------------
		/// <summary>The next weapon (index -1), or the given one in a training room, before the shot of the own turn.</summary>
		private void SwitchWeapon(Connection client, int index)
		{
			Fighter f = OnTurn(client);
			if (f == null || f.Shot) return;
			if (index >= 0 && (client.Character.Battle.Room.GameMode != EGameMode.eGameMode_Train || index >= f.Weapons.Count)) return;
			f.Weapon = index >= 0 ? index : (f.Weapon + 1) % f.Weapons.Count;
			ToAll(client.Character.Battle, B.uMethodID_AgentSelectWeapon, p => { p.WriteUshort(f.Id); p.WriteInt8((sbyte)f.Weapon); });
		}

		/// <summary>
		/// card index (equipment slot 11 + index): one card a turn, in rooms with items (setting bit 2). Teleport (5) moves
		/// the fighter to the position and ends its moving; delay (9) adds the card's Param x 100 to every enemy's delay;
		/// revive (12) is for a fallen fighter, back with the card's Param of its HP. A used-up card leaves the bag.
		/// </summary>
		private void UseCard(Connection client, sbyte index, Vector2? position)
		{
			Battle b = client.Character == null ? null : client.Character.Battle;
			Fighter f = b == null ? null : b.Of(client);
			SItemInfo card;
			if (f == null || !b.Started || b.Over || f.CardUsed || (b.Room.Settings.setting & EGameSetting.eGameSetting_Item) == 0
				|| !client.Character.Bag(1).TryGetValue(11 + index, out card) || card.count <= 0) return;
			ItemData data = ItemRow(card.ID);
			if (data == null || data.Description != "card" || (data.SubType == 5) != position.HasValue) return;
			if (data.SubType == 12 ? f.Hp > 0 || f.Gone : b.Current != f || !f.Alive) return;
			f.CardUsed = true;
			ToAll(b, B.uMethodID_AgentUseCard, p => { p.WriteUshort(f.Id); p.WriteInt8(index); p.WriteInt8((sbyte)data.SubType); });
			if (data.SubType == 5)
			{
				f.Pos = position.Value;
				f.Shot = true;
				ToAll(b, B.uMethodID_AgentPosition, p => { p.WriteUshort(f.Id); p.WriteFloat(f.Pos.x); p.WriteFloat(f.Pos.y); p.WriteInt8((sbyte)((f.Right ? 1 : 0) | 4)); });
			}
			else if (data.SubType == 9)
			{
				foreach (Fighter e in b.Fighters) if (e.Team != f.Team) e.Delay += data.Param * 100f;
			}
			else if (data.SubType == 12)
			{
				int hp = (int)Math.Round(f.MaxHp * data.Param);
				f.Hp = hp;
				f.Delay += data.Param * 100f;
				ToAll(b, B.uMethodID_AgentHPChange, p => { p.WriteUshort(f.Id); p.WriteShort((short)hp); p.WriteUshort(f.Id); p.WriteInt8((sbyte)Agent.HEALTH_CHANGE_TYPE.HC_TYPE_HEALTH); });
			}
			if (--card.count > 0) PushItemUpdate(client, 1, card);
			else
			{
				client.Character.Bag(1).Remove(card.slot);
				PushItemDestroy(client, 1, card.slot);
			}
			if (data.SubType == 5) EndTurn(b, 60f);
		}

		/// <summary>position, angle, action: a fallen fighter's ghost acts. Action 10 picks up the coin under the
		/// position (0.9 above it): the coin leaves the field and the player gets 10 coins.</summary>
		private void TryGhostAction(Connection client, Packet request)
		{
			Vector2 at = new Vector2(request.ReadFloat(), request.ReadFloat());
			float angle = request.ReadFloat();
			byte action = request.ReadByte();
			Battle b = client.Character == null ? null : client.Character.Battle;
			Fighter f = b == null ? null : b.Of(client);
			if (f == null || b.Over || f.Hp > 0) return;
			ToAll(b, B.uMethodID_AgentGhostAction, p => { p.WriteUshort(f.Id); p.WriteFloat(at.x); p.WriteFloat(at.y); p.WriteFloat(angle); p.WriteByte(action); }, client);
			if (action != 10) return;
			ushort coin = 0;
			foreach (KeyValuePair<ushort, Vector2> c in b.Coins)
				if ((c.Value + new Vector2(0f, 0.9f) - at).magnitude < 1.5f) coin = c.Key;
			if (coin == 0) return;
			Vector2 spot = b.Coins[coin];
			b.Coins.Remove(coin);
			ToAll(b, B.uMethodID_GroundObjectDestroy, p => { p.WriteUshort(coin); p.WriteFloat(spot.x); p.WriteFloat(spot.y); p.WriteByte(1); });
			client.Character.Coin += 10;
			PushMoney(client);
		}

		// ---------------- end ----------------
		/// <summary>Ends the match when at most one team has a living fighter (a training match: none): each player gets experience (40 for a win,
		/// 15 for a loss, 10 a kill), PvP experience in PvP rooms (20 / 5) and coins (100 / 30), a step of each open daily quest
		/// (PvE: when the map is cleared), then GameFinish (flag 1 for the winners, with the reward item drawn for each
		/// winner); the room is idle again, a quick or training room closes with its players out of it.</summary>
		private bool Finished(Battle b)
		{
			foreach (Fighter f in b.Fighters)
				if (!f.Gone && f.Client != null && f.Client.Character.Room != b.Room) f.Gone = true;	// disconnected
			List<int> teams = new List<int>();
			foreach (Fighter f in b.Fighters)
				if (f.Alive && !teams.Contains(f.Team)) teams.Add(f.Team);
			if (teams.Count > 1 || (teams.Count == 1 && b.Room.GameMode == EGameMode.eGameMode_Train)) return false;	// training runs until the player leaves
			int winner = teams.Count == 1 ? teams[0] : -1;
			b.Over = true;
			foreach (Fighter f in b.Fighters)
			{
				if (f.Client == null || f.Gone) continue;
				Character c = f.Character;
				bool won = f.Team == winner;
				int exp = (won ? 40 : 15) + 10 * f.Kills + 100 * f.Achievements;
				if (won) c.Win++; else c.Lose++;
				c.Exp += exp;
				while (c.Exp >= NextExp(c.Level)) c.Exp -= NextExp(c.Level++);
				c.Coin += won ? 100u : 30u;
				f.Client.Send(M.uMethodID_UpdateCharacterExp, p => { p.WriteInt(c.Level); p.WriteInt(c.Exp); p.WriteInt(NextExp(c.Level)); p.WriteInt(exp); });
				if (b.Room.GameMode == EGameMode.eGameMode_PvP)
				{
					c.PvpExp += won ? 20u : 5u;
					f.Client.Send(M.uMethodID_UpdatePvPExp, p => p.WriteUint64(c.PvpExp));
				}
				PushMoney(f.Client);
				if (won || b.Room.GameMode != EGameMode.eGameMode_PvE)
					foreach (SMissionTrackInfo m in c.Missions) AdvanceMission(c, m.id);
				int reward = won ? MatchReward(b, f.Client) : 0;
				f.Client.Send(B.uMethodID_GameFinish, p => { p.WriteByte((byte)Math.Max(winner, 0)); p.WriteInt8((sbyte)(won ? 1 : 0)); p.WriteInt(reward); });
			}
			Close(b);
			return true;
		}

		/// <summary>A winner's reward: one item drawn from the treasure chests' loot (ChestLoot) into the bag; 0 when the bag is full.</summary>
		private int MatchReward(Battle b, Connection client)
		{
			List<int> ids = new List<int>();
			foreach (int[] loot in ChestLoot.Values)
				for (int i = 1; i < loot.Length; i += 2) ids.Add(loot[i]);
			SItemInfo item = GiveItem(client, client.Character, ids[b.Rng.Next(ids.Count)], 1);
			return item == null ? 0 : item.ID;
		}

		private void Close(Battle b)
		{
			b.Over = true;
			foreach (Fighter f in b.Fighters)
				if (f.Client != null && f.Character.Battle == b) f.Character.Battle = null;
			b.Room.State = ERoomState.eRoomState_Idle;
			foreach (RoomMember m in b.Room.Players) m.Ready = false;
			State.Battles.Remove(b);
			if (!b.Room.Quick && b.Room.GameMode != EGameMode.eGameMode_Train) return;
			foreach (RoomMember m in b.Room.Players) m.Client.Character.Room = null;	// the client goes back to the lobby by itself
			State.Rooms.Remove(b.Room.Id);
		}

		/// <summary>A player leaves a running match: GameFinish flag 4 sends the client out at once (a run-away for the
		/// record); the others see the fighter taken off; the match ends if one team is left, else a turn it had passes.</summary>
		private void Quit(Connection client)
		{
			Battle b = client.Character == null ? null : client.Character.Battle;
			Fighter f = b == null ? null : b.Of(client);
			if (f == null || b.Over) return;
			f.Gone = true;
			client.Character.Battle = null;
			client.Character.Runaway++;
			client.Send(B.uMethodID_GameFinish, p => { p.WriteByte(0); p.WriteInt8(4); p.WriteInt(0); });
			ToAll(b, B.uMethodID_AgentSetActive, p => { p.WriteUshort(f.Id); p.WriteBool(false); });
			if (!b.Started)
			{
				if (b.Fighters.TrueForAll(o => o.Gone || o.Client == null)) Close(b);
				else Begin(b);
			}
			else if (!Finished(b) && b.Current == f) EndTurn(b, 0f);
		}
	}
}
