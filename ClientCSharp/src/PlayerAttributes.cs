/*
 * Holds eleven integer player attributes, each starting at -1. SetValue is the only method that
 * writes them, choosing the field from the attribute type. The public properties can be read from
 * outside but have private setters.
 */
using System;

public class PlayerAttributes
{
	/// <summary>
	/// Every attribute starts at -1, so a value of 0 from SetValue can be told apart from one never
	/// set.
	/// </summary>
	private int m_MaxHp = -1;

	private int m_PhysicalAttack = -1;

	private int m_MagicAttack = -1;

	private int m_PhysicalDefense = -1;

	private int m_MagicDefense = -1;

	private int m_Hurt = -1;

	private int m_Dodge = -1;

	private int m_AttackCritical = -1;

	private int m_ExperienceIncrease = -1;

	private int m_AP = -1;

	private int m_Max = -1;

	public int MaxHp
	{
		get
		{
			return m_MaxHp;
		}
		private set
		{
			m_MaxHp = value;
		}
	}

	public int PhysicalAttack
	{
		get
		{
			return m_PhysicalAttack;
		}
		private set
		{
			m_PhysicalAttack = value;
		}
	}

	public int MagicAttack
	{
		get
		{
			return m_MagicAttack;
		}
		private set
		{
			m_MagicAttack = value;
		}
	}

	public int PhysicalDefense
	{
		get
		{
			return m_PhysicalDefense;
		}
		private set
		{
			m_PhysicalDefense = value;
		}
	}

	public int MagicDefense
	{
		get
		{
			return m_MagicDefense;
		}
		private set
		{
			m_MagicDefense = value;
		}
	}

	public int Hurt
	{
		get
		{
			return m_Hurt;
		}
		private set
		{
			m_Hurt = value;
		}
	}

	public int Dodge
	{
		get
		{
			return m_Dodge;
		}
		private set
		{
			m_Dodge = value;
		}
	}

	public int AttackCritical
	{
		get
		{
			return m_AttackCritical;
		}
		private set
		{
			m_AttackCritical = value;
		}
	}

	public int ExperienceIncrease
	{
		get
		{
			return m_ExperienceIncrease;
		}
		private set
		{
			m_ExperienceIncrease = value;
		}
	}

	public int AP
	{
		get
		{
			return m_AP;
		}
		private set
		{
			m_AP = value;
		}
	}

	public int Max
	{
		get
		{
			return m_Max;
		}
		private set
		{
			m_Max = value;
		}
	}

	/// <summary>
	/// A later call for the same type overwrites the earlier value. A type that matches no case
	/// changes nothing.
	/// </summary>
	public void SetValue(AttribTypeEnum type, int val)
	{
		// type.Get() gives the inner Type enum value that the cases compare against.
		switch (type.Get())
		{
		case AttribTypeEnum.Type.MAXHP:
			m_MaxHp = val;
			break;
		case AttribTypeEnum.Type.PHYSICALATTACK:
			m_PhysicalAttack = val;
			break;
		case AttribTypeEnum.Type.MAGICATTACK:
			m_MagicAttack = val;
			break;
		case AttribTypeEnum.Type.PHYSICALDEFENSE:
			m_PhysicalDefense = val;
			break;
		case AttribTypeEnum.Type.MAGICDEFENSE:
			m_MagicDefense = val;
			break;
		case AttribTypeEnum.Type.HURT:
			m_Hurt = val;
			break;
		case AttribTypeEnum.Type.DODGE:
			m_Dodge = val;
			break;
		case AttribTypeEnum.Type.ATTACKCRITICAL:
			m_AttackCritical = val;
			break;
		case AttribTypeEnum.Type.EXPERIENCEINCREASE:
			m_ExperienceIncrease = val;
			break;
		// SKILLPOINT is stored in AP, and MAXATTRIBUTE in Max.
		case AttribTypeEnum.Type.SKILLPOINT:
			m_AP = val;
			break;
		case AttribTypeEnum.Type.MAXATTRIBUTE:
			m_Max = val;
			break;
		}
	}
}
