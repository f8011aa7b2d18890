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
	}

	public partial class ServerState
	{
		public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
		private int m_NextAccountId = 1000;
		public int NextCharacterId = 5000;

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
