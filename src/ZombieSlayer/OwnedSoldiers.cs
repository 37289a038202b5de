/*
 * Holds the player's soldiers keyed by idx and saves each one to its own file, listed in a table
 * file that maps idx to random file names. LoadData rebuilds every soldier from its file and links
 * it to an owned weapon from ItemManager.ownedWeapons by the saved index, so owned weapons must
 * load first. Add assigns the highest idx plus one and saves at once. Modify rewrites a soldier's
 * file, and Delete removes the soldier from memory, the table and disk. Each Item reads its
 * SoldierInfo from ItemManager.sellSoldiers through soldierKey.
 */
using UnityEngine;
using static Secure1;
using System.Collections.Generic;

namespace ZombieSlayer
{
	public class OwnedSoldiers
	{
		private string1 _tableFile;
		public Dictionary<int, Item> list = new Dictionary<int, Item>();
		public Dictionary<int, string> Files = new Dictionary<int, string>();

		public OwnedSoldiers(bool isLoad = true)
		{
			if(isLoad)
			{
				LoadData();
			}
			
		}
		string tableFile{
			get{return _tableFile.val;}
			set{_tableFile.val = value;}
		}
		void LoadData()
		{
			try
			{
				tableFile = PersistentData.serialData.saveFileTable.ownedSoldiers;
				Files = PersistentData.serialData.DecFile<Dictionary<int, string>>(tableFile);
				if(Files == null)
				{
					Files = new Dictionary<int, string>();
				}
				foreach(int idx in Files.Keys)
				{
					var fName = Files[idx];
					var saveData = PersistentData.serialData.DecFile<SaveItems>(fName);
					
					var savedIdx = saveData.idx;
					var soldierKey = saveData.soldierKey;
					var ownedWeaponIndex = saveData.ownedWeaponIndex;
					var name = saveData.name;
					var xp = saveData.xp;
					var upgradeLevel = saveData.upgradeLevel;
					
					OwnedWeapons.Item oWeapon = null;
					// 0 means no weapon. A positive index must be a key of the owned-weapons list,
					// otherwise the indexer throws and the catch logs and rethrows, which stops
					// the load.
					if(ownedWeaponIndex > 0)
					{
						OwnedWeapons wp = ItemManager.ownedWeapons;
						oWeapon = wp.list[ownedWeaponIndex];
					}
					
					// The table key is used as the list key, and the saved idx goes into the item;
					// Save writes the same value to both.
					Item item = new Item(savedIdx, soldierKey, name, xp, upgradeLevel, oWeapon);
					list.Add(idx, item);
				}
			}
			catch(System.Exception e)
			{
				Debug.Log("OwnedSoldiers - OwnedSoldiers() : " + e.Message);
				throw e;
			}
		}

		/// <summary>
		/// The new idx is one above the highest in use, e.g. soldiers 1, 2 and 5 give 6, and an
		/// empty list gives 1. The upgrade level always starts at 0.
		/// </summary>
		public Item Add(string soldierKey, string name, int xp = 0, int ownedWeaponIndex = 0)
		{
			
			int idx = 0;
			foreach(var os in list.Values)
			{
				idx = Mathf.Max(idx, os.idx);
				
			}
			++idx;
			
			OwnedWeapons.Item ow = null;
			if(ownedWeaponIndex > 0)
			{
				OwnedWeapons wp = ItemManager.ownedWeapons;
				ow = wp.list[ownedWeaponIndex];
			}
			Item item = new Item(idx, soldierKey, name, xp, 0, ow);
			list.Add(idx, item);

			Save(idx, item);
			return item;
		}

		/// <summary>
		/// list is not touched. Only the item's file is rewritten, and a table entry is created if
		/// there is none for its idx.
		/// </summary>
		public void Modify(Item os)
		{
			if(os.idx < 1)
				return;

			Save(os.idx, os);
		}
		/// <summary>
		/// An idx missing from list is not checked: list.Remove returns quietly, but Files[idx]
		/// then throws, and that is logged and rethrown.
		/// </summary>
		public void Delete(int idx)
		{
			try
			{
				if(idx < 1)
					return;

				list.Remove(idx);
				var Fname = Files[idx];
				Files.Remove(idx);
				
				if(Files.Count > 0)
				{
					PersistentData.serialData.EncFile(tableFile, Files);
				}
				else
				{
					PersistentData.serialData.Delete(tableFile);
				}
				
				PersistentData.serialData.Delete(Fname);
			}
			catch(System.Exception e)
			{
				Debug.Log("OwnedSoldiers - Delete(" + idx + ") : " + e.Message);
				throw e;
			}
		}

		public void DeleteAll()
		{
			int[] keys = new int[list.Count];
			list.Keys.CopyTo(keys, 0);
			foreach(var k in keys)
			{
				Delete(k);
			}
		}

		/// <summary>
		/// The weapon is stored as its owned-weapon index (0 for none), not as an object; LoadData
		/// resolves it back through ItemManager.ownedWeapons.
		/// </summary>
		void Save(int idx, Item os)
		{
			string FName;
			if(Files.ContainsKey(idx))
			{
				FName = Files[idx];
			}
			else
			{
				FName = PersistentData.serialData.GetRandomFilename(10);
				Files.Add(idx, FName);
				PersistentData.serialData.EncFile(tableFile, Files);
			}
			
			var saveData = new SaveItems();
			saveData.idx = idx;
			saveData.name = os.name;
			saveData.ownedWeaponIndex = os.ownedWeaponIdx;
			saveData.soldierKey = os.soldierKey;
			saveData.xp = os.xp;
			saveData.upgradeLevel = os.upgradeLevel;
			PersistentData.serialData.EncFile(FName, saveData);
		}

		/// <summary>
		/// Returns the first match found while enumerating list, or null. A null soldierKey throws
		/// on Equals.
		/// </summary>
		public Item GetItemByModelKey(string soldierKey)
		{
			foreach(var os in list.Values)
			{
				if(soldierKey.Equals(os.soldierKey))
				{
					return os;
				}
			}
			return null;
		}

		public bool ContainSoldier(string soldierKey)
		{
			Item item = GetItemByModelKey(soldierKey);
			return item != null;
		}

		public int ContainWeaponCount(string modelKey)
		{
			int count = 0;
			foreach(var os in list.Values)
			{
				// Soldiers without a weapon are skipped before Equals is called.
				if(os.ownedWeapon != null && modelKey.Equals(os.ownedWeapon.modelKey))
				{
					++count;
				}
			}
			return count;
		}

		[System.Serializable]
		private class SaveItems
		{
			public int idx;
			public string soldierKey;
			public int ownedWeaponIndex;
			public string name;
			public int xp;
			public int upgradeLevel;
		}
		public class Item
		{
			public int idx;

			public bool selected;
			
			private string1 _soldierKey;
			private string1 _name;
			private int1 _xp;
			private int1 _upgradeLevel;

			private SoldierInfo _sInfo;
			private OwnedWeapons.Item m_ownedWeapon;
			private EquipedWeapons.Item m_equipedWeapon;

			/// <summary>
			/// sInfo is taken from the sellSoldiers object for soldierKey. Its setter then writes
			/// that SoldierInfo's name back into soldierKey, and the getter pushes upgradeLevel
			/// onto it.
			/// </summary>
			public Item(int idx, string soldierKey, string name, int xp, int upgradeLevel, OwnedWeapons.Item ow = null)
			{
				this.idx = idx;
				this.soldierKey = soldierKey;
				this.name = name;
				this.xp = xp;
				this.upgradeLevel = upgradeLevel;

				sInfo = gObject.GetComponent<SoldierInfo>();
				sInfo.upgradeLevel = upgradeLevel;

				ownedWeapon = ow;

			}
			public GameObject gObject
			{
				get{
					return ItemManager.sellSoldiers[soldierKey].gameObject;
				}
			}
			public GameObject gObjectWeapon
			{
				get{
					if(m_ownedWeapon != null)
					{
						return m_ownedWeapon.gObject;
					}
					return null;
				}
			}
			public int ownedWeaponIdx
			{
				get{
					if(m_ownedWeapon != null) 
					{
						return m_ownedWeapon.idx;
					}
					return 0;
				}
			}

			public string basicWeaponLable
			{
				get {
					if(m_ownedWeapon != null) 
					{
						return m_ownedWeapon.wInfo.m_lable;
					}
					return string.Empty;
				}
			}

			public string soldierKey{get{return _soldierKey.val;}set{_soldierKey.val = value;}}
			public string name{get{return _name.val;}set{_name.val = value;}}
			public int xp{get{return _xp.val;}set{	_xp.val = value;}}
			public int upgradeLevel{get{return _upgradeLevel.val;}set{	_upgradeLevel.val = value;}}

			public OwnedWeapons.Item ownedWeapon{get{
				return m_ownedWeapon;
			}set{
				m_ownedWeapon = value;
			}}

			/// <summary>
			/// Returns the cached slot item while its weapon's model key matches the soldier's
			/// owned weapon, or the basic weapon name when the soldier owns none. Otherwise it
			/// builds a new slot-0 item. With no owned weapon, that item wraps a temporary
			/// index-less OwnedWeapons.Item for the basic weapon, with ammo 999999999 and the
			/// upgrade level of a matching owned weapon, or 0.
			/// </summary>
			public EquipedWeapons.Item equipedWeapon
			{
				get {
					string basicWeaponName = sInfo.m_basicWeaponName;
					if(m_equipedWeapon != null) 
					{
						string cmp = basicWeaponName;
						if(m_ownedWeapon != null)
						{
							cmp = m_ownedWeapon.modelKey;
						}
						if(m_equipedWeapon.oWeapon.modelKey == cmp) 
						{
							return m_equipedWeapon;
						}
					}
					if(m_ownedWeapon != null) 
					{
						m_equipedWeapon = new EquipedWeapons.Item(0, m_ownedWeapon);
					}
					else
					{
						int upgradeLevel = 0;
						OwnedWeapons.Item ow = ItemManager.ownedWeapons.GetItemByModelKey(basicWeaponName);
						if(ow != null)
						{
							upgradeLevel = ow.upgradeLevel;
						}
						int basicWeaponAmmo = 999999999;
						var tmpOw = new OwnedWeapons.Item(sInfo.m_basicWeaponName, 
							basicWeaponAmmo, upgradeLevel);
						m_equipedWeapon = new EquipedWeapons.Item(0, tmpOw);
					}
					return m_equipedWeapon; 
				}
			}
			
			/// <summary>
			/// Every read copies this soldier's upgradeLevel onto the SoldierInfo. Soldiers with
			/// the same key share that component, so it shows the level of whichever soldier read
			/// it last.
			/// </summary>
			public SoldierInfo sInfo{
				get{
					_sInfo.upgradeLevel = upgradeLevel;
					return _sInfo;
				}
				set{
					_sInfo = value;
					if(_sInfo)
					{
						soldierKey = _sInfo.name;
					}
				}
			}

		}
	}
}
