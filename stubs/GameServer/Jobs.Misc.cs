// Stand-in game server: tutorial progress, PvE map cool-downs, and the payment web services (which never
// take a payment: there is no payment provider here, so every balance stays at what was paid, nothing).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GameServer
{
	public partial class Character
	{
		/// <summary>How many tutorial matches the client reported finished (TutorialComplete).</summary>
		public int TutorialsCompleted;
		/// <summary>PvE maps on cool-down, by map id (lastplaytime in Unix seconds).</summary>
		public readonly Dictionary<int, SMapCDTimeInfo> MapCDTimes = new Dictionary<int, SMapCDTimeInfo>();
	}

	public partial class Account
	{
		/// <summary>The payment session pair, rotated on every payment reply; derived from the login token at first.</summary>
		public string PayToken, PayKey, PayFor;
		/// <summary>Credits on the payment account: only a completed payment adds to it, and none completes here.</summary>
		public int PayCredits;
		/// <summary>Orders opened with the payment service (order id, amount); none is ever paid.</summary>
		public readonly List<KeyValuePair<string, float>> PayOrders = new List<KeyValuePair<string, float>>();
	}

	public partial class StandInServer
	{
		partial void RegisterMisc()
		{
			On(ProtocolGame_METHOD.uMethodID_SetPlayerTutorial, SetPlayerTutorial);
			On(ProtocolGame_METHOD.uMethodID_TutorialComplete, TutorialComplete);
			On(ProtocolGame_METHOD.uMethodID_UnlockMapCDTime, UnlockMapCDTime);
		}

		/// <summary>The maps on cool-down, pushed as the character enters the world.</summary>
		partial void EnterWorldMisc(Connection client)
		{
			mapMapCDTimeInfo list = new mapMapCDTimeInfo();
			foreach (KeyValuePair<int, SMapCDTimeInfo> cd in client.Character.MapCDTimes)
				list[cd.Key] = cd.Value;
			client.Send(ProtocolGame_METHOD.uMethodID_UpdateMapCDTimeList, p => mapMapCDTimeInfo.Write(p, list));
		}

		/// <summary>tutorial mask: stored (Character.Tutorial, sent again at the next select) and echoed back.</summary>
		private void SetPlayerTutorial(Connection client, Packet request)
		{
			int mask = request.ReadInt();
			if (client.Character == null)
				return;
			client.Character.Tutorial = mask;
			client.Send(ProtocolGame_METHOD.uMethodID_SetPlayerTutorialResult, p => p.WriteInt(mask));
		}

		/// <summary>step: the client expects no reply.</summary>
		private void TutorialComplete(Connection client, Packet request)
		{
			request.ReadInt();
			if (client.Character != null)
				client.Character.TutorialsCompleted++;
		}

		/// <summary>map id: a map on cool-down is freed for the map's gold price (the level table's Gold).</summary>
		private void UnlockMapCDTime(Connection client, Packet request)
		{
			int mapId = request.ReadInt();
			if (client.Character == null)
				return;
			LevelData level;
			SMapCDTimeInfo cd;
			int error = 0;
			if (!DataManager.Instance.LevelData.TryGetValue(mapId, out level))
				error = EServerErrorType.eMapError_MapNoExist;
			else if (!client.Character.MapCDTimes.TryGetValue(mapId, out cd) || cd.lastplaytime + 86400 <= State.UnixTime)
				error = EServerErrorType.ePvEMapCDTimeError_MapNoExist;
			else if (client.Account.Gold < level.Gold)
				error = EServerErrorType.ePvEMapCDTimeError_NotEnoughMoneny;
			if (error != 0)
			{
				client.Send(ProtocolGame_METHOD.uMethodID_UnlockMapCDTimeFailed, p => Error(p, error));
				return;
			}
			client.Account.Gold -= (uint)level.Gold;
			SMapCDTimeInfo freed = new SMapCDTimeInfo { mapID = mapId, lefttime = 0, usegold = true, lastplaytime = 0 };
			client.Character.MapCDTimes.Remove(mapId);
			SMoneyInfo money = new SMoneyInfo { coin = client.Character.Coin, gold = client.Account.Gold };
			client.Send(ProtocolGame_METHOD.uMethodID_UpdateMoneyInfo, p => SMoneyInfo.Write(p, money));
			client.Send(ProtocolGame_METHOD.uMethodID_UnlockMapCDTimeOK, p => SMapCDTimeInfo.Write(p, freed));
		}

		// ---------------- payment web services ----------------
		partial void WebPayments(string path, Dictionary<string, string> form, ref string reply)
		{
			bool recharge = path.EndsWith("/client.php") && Field(form, "mod") == "recharge";
			bool order = path.EndsWith("/client.php") && Field(form, "mod") == "order";
			if (path.EndsWith("_result.php"))
				reply = "unpaid";	// a store receipt: there is no store to verify one with
			if (!recharge && !order)
				return;
			Account account = State.FindById(Field(form, "uid"));
			if (account == null || account.Token.Length < 32)
			{
				reply = "{\"message\":\"failed\",\"state\":\"failed\"}";
				return;
			}
			if (account.PayFor != account.Token)
			{
				account.PayFor = account.Token;
				account.PayToken = account.Token.Substring(0, 16);
				account.PayKey = account.Token.Substring(16, 16);
			}
			if (Field(form, "token") != account.PayToken || Field(form, "key") != account.PayKey)
			{
				reply = "{\"message\":\"failed\",\"state\":\"failed\"}";
				return;
			}
			string next = ServerState.NewToken();
			account.PayToken = next.Substring(0, 16);
			account.PayKey = next.Substring(16, 16);
			string pair = "\"token\":\"" + account.PayToken + "\",\"key\":\"" + account.PayKey + "\"";
			reply = recharge ? Recharge(account, Field(form, "currency"), pair) : Order(account, Field(form, "out"), pair);
		}

		/// <summary>currency "&lt;server&gt;_&lt;price&gt;": paid from the payment credits, else "not enough" with the packs that would cover it.</summary>
		private string Recharge(Account account, string currency, string pair)
		{
			int price;
			if (!int.TryParse(currency.Substring(currency.LastIndexOf('_') + 1), out price) || price <= 0)
				return "{\"message\":\"failed\"," + pair + "}";
			if (account.PayCredits >= price)
			{
				account.PayCredits -= price;
				return "{\"message\":\"success\"," + pair + "}";
			}
			StringBuilder list = new StringBuilder();
			foreach (int pack in PayPacks())
				if (account.PayCredits + pack >= price)
					list.Append(list.Length == 0 ? "" : ",").Append("{\"peppers\":" + pack + ",\"price\":" + pack + "}");
			return "{\"message\":\"not enough\",\"surplus\":\"" + account.PayCredits + "\"," + pair + ",\"price_list\":[" + list + "]}";
		}

		/// <summary>out = a pack's price: an order is opened (and stays unpaid).</summary>
		private string Order(Account account, string amount, string pair)
		{
			float price;
			if (!float.TryParse(amount, NumberStyles.Float, CultureInfo.InvariantCulture, out price) || !PayPacks().Contains((int)price))
				return "{\"state\":\"failed\"," + pair + "}";
			string id = "order" + account.Id + "-" + (account.PayOrders.Count + 1);
			account.PayOrders.Add(new KeyValuePair<string, float>(id, price));
			return "{\"state\":\"success\",\"order\":\"" + id + "\"," + pair + "}";
		}

		/// <summary>The credit packs on sale: the prices of the client's credit table.</summary>
		private static List<int> PayPacks()
		{
			List<int> packs = new List<int>();
			foreach (CreditData credit in DataManager.Instance.CreditData.Values)
				foreach (int p in credit.Price)
					if (!packs.Contains(p))
						packs.Add(p);
			packs.Sort();
			return packs;
		}
	}
}
