// Stand-in game server: the in-memory state its answers are computed from.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace GameServer
{
	public partial class Account
	{
		public int Id;
		public string Name;
		public string Password;
		public string Token = string.Empty;
		public bool Online;
		public uint Gold;
		public readonly List<Character> Characters = new List<Character>();
	}

	public partial class Character
	{
		public int Id;
		public string Name;
		public int Avatar;
		public int Level = 1;
		public Account Owner;
		public uint Coin;
		public uint Energy = 100, MaxEnergy = 100;
		public int Spirit;
		/// <summary>VIP level and the end of its term (unix seconds; 0 = none).</summary>
		public int VipLevel;
		public long VipUntil;
		/// <summary>Slots of the personal bag (bag 2): 64, extended up to 128.</summary>
		public int BagCapacity = 64;
		/// <summary>Items by bag id (1 equipment, 2 personal bag, 3 home decoration bag, 4 placed
		/// decorations), each keyed by slot.</summary>
		public readonly Dictionary<byte, SortedDictionary<int, SItemInfo>> Bags = new Dictionary<byte, SortedDictionary<int, SItemInfo>>();

		public SortedDictionary<int, SItemInfo> Bag(byte bagId)
		{
			SortedDictionary<int, SItemInfo> bag;
			if (!Bags.TryGetValue(bagId, out bag))
				Bags[bagId] = bag = new SortedDictionary<int, SItemInfo>();
			return bag;
		}
	}

	public partial class ServerState
	{
		public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
		private int m_NextAccountId = 1000;
		public int NextCharacterId = 5000;
		private uint m_NextSerial;

		/// <summary>A new item instance with its own guid and empty attribute lists.</summary>
		public SItemInfo NewItem(int itemId, int count, int slot)
		{
			SItemInfo item = new SItemInfo();
			item.ID = itemId;
			item.count = count;
			item.slot = slot;
			item.guid = new ItemGuid();
			item.guid.worldID = 1;
			item.guid.serialID = ++m_NextSerial;
			item.property = new vectorSItemAttributeInfos();
			item.specialproperty = new vectorSItemAttributeInfos();
			return item;
		}

		/// <summary>Adds an account; false when the name is taken or a field is empty.</summary>
		public bool AddAccount(string name, string password)
		{
			if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password) || Accounts.ContainsKey(name))
				return false;
			Accounts[name] = new Account { Id = ++m_NextAccountId, Name = name, Password = password };
			return true;
		}

		public Account FindById(string id)
		{
			foreach (Account a in Accounts.Values)
				if (a.Id.ToString() == id)
					return a;
			return null;
		}

		public Account CheckPassword(string name, string password)
		{
			Account account;
			return Accounts.TryGetValue(name ?? string.Empty, out account) && account.Password == password ? account : null;
		}

		/// <summary>A fresh 64-character session token for a signed-in account.</summary>
		public static string NewToken()
		{
			return Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
		}
	}
}
