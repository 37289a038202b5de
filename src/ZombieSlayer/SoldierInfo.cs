/*
 * Holds a soldier's inspector stats and derives its current mentality and skill from upgradeLevel.
 * Each stat is the base m_mentality or m_skill plus the per-level bonuses in levelInfos.
 * ResetLevelInfos and AddLevelInfo build that table, and GetUpLevelInfo returns a copy evaluated
 * at another level.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZombieSlayer
{
public class SoldierInfo : MonoBehaviour {
	public  int			m_xp;

	public	int			m_money;
	public	int			m_gold;
	public int 			m_mentality = 50;		// 0 ~ 100
	public int			m_skill = 50;			// 0 ~ 100
	public string 		m_basicWeaponName;
	public	Sprite		m_soldierImage;			// 표시될 군인의 이미지에 대한 핸들
	public	Sprite		m_soldierImage1;			// 표시될 군인의 이미지에 대한 핸들
	public	Transform	m_equipPoint;			// 무기 장착될 손의 좌표
	public	Transform	m_spine;				// 목을 장착한 군인의 경우 이동되는 뼈에 대한 핸들
	public	int			m_sellableLevel;		//	무기의 경우 판매가능한 최소의 level, 군인은 임시로 0으로 세팅한뒤에 계산한다.
	[HideInInspector]
	public	bool		m_sellable;
	[HideInInspector]
	public	string		m_label = string.Empty;
	
	/// <summary>
	/// While unset, the mentality and skill properties fall back to m_mentality and m_skill.
	/// </summary>
	public	int?			_mentality;
	public	int?			_skill;
	Secure1.int1		_upgradeLevel;

	public	List<LevelInfo> levelInfos;

	public	int mentality
	{
        get 
		{
			if(!this._mentality.HasValue) return m_mentality;
			return this._mentality.Value;
		}
		set
		{
			this._mentality = value;
		}
    }
	public	int skill
	{
        get 
		{
			if(!this._skill.HasValue) return m_skill;
			return this._skill.Value;
		}
		set
		{
			this._skill = value;

		}
    }


	public int upgradeLevel
	{
        get 
		{
			return _upgradeLevel.val;
		}
		set
		{
			this._upgradeLevel.val = value;

			if(levelInfos == null) return;
			// A level of 0 or above levelInfos.Count is stored, but the previous stats are kept.
			// For 1..Count, stats restart from base and add the first value entries; e.g. base
			// mentality 50 with bonuses 5 and 3 at level 2 gives 58.
			if((value > 0) && (levelInfos.Count >= value))
			{
				mentality = m_mentality;
				skill = m_skill;
				for (int i = 0; i < value; i++)
				{
					if(i > (levelInfos.Count - 1)) break;
					mentality += levelInfos[i].m_mentality;
					skill += levelInfos[i].m_skill;	
				}
			}
		}
	}


	[System.Serializable]
	public class LevelInfo
	{
		public	int m_mentality;
		public	int m_skill;
		public	int m_gold;
		public	int m_cash;
	}

	public	void ResetLevelInfos()
	{
		if(levelInfos == null)
		{
			levelInfos = new List<LevelInfo>();
		}
		levelInfos.Clear();
	}

	/// <summary>
	/// Expects levelInfos to exist, so ResetLevelInfos must run first.
	/// </summary>
	public 	LevelInfo AddLevelInfo(int mentality, int skill, int gold, int cash)
	{
		LevelInfo levelInfo = new LevelInfo();
		levelInfo.m_mentality = mentality;
		levelInfo.m_skill = skill;
		levelInfo.m_gold = gold;
		levelInfo.m_cash = cash;
		levelInfos.Add(levelInfo);
		return levelInfo;
	}

	public	SoldierInfo GetUpLevelInfo(int upgradeLevel)
	{
		// MemberwiseClone is shallow, so the copy shares levelInfos with this soldier; only the
		// copy's stats are recomputed.
		SoldierInfo info = (SoldierInfo)this.MemberwiseClone();
		info.upgradeLevel = upgradeLevel;
		return info;
	}
	
}


}
