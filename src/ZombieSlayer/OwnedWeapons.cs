/*
 * Holds owned weapons keyed by idx and saves each one to its own file, listed in a table file that
 * maps idx to random file names. Add keeps one entry per model key: a repeat adds ammo and count
 * to the existing entry, and a new key gets the next idx. Modify and Delete keep the files in step
 * with list. Items look up their WeaponInfo in ItemManager.sellWeapons by modelKey.
 */
using UnityEngine;
using System.Collections.Generic;
using static Secure1;

namespace ZombieSlayer
{
	public class OwnedWeapons
	{
		private string1 _tableFile;
		public Dictionary<int, string> Files = new Dictionary<int, string>();

		public Dictionary<int, Item> list = new Dictionary<int, Item>();

		public OwnedWeapons(bool isLoad = true)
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
			tableFile = PersistentData.serialData.saveFileTable.ownedWeapons;
			Files = PersistentData.serialData.DecFile<Dictionary<int, string>>(tableFile);
			if(Files == null)
			{
				Files = new Dictionary<int, string>();
			}

			// The table key becomes the item idx; the idx field inside each saved file is not read
			// back.
			foreach(int idx in Files.Keys)
			{
				var fName = Files[idx];
				var saveData = PersistentData.serialData.DecFile<SaveItems>(fName);
				var item = new Item(idx, saveData.modelKey, saveData.ammo, saveData.count, saveData.upgradeLevel);
				list.Add(idx, item);
			}
		}

		/// <summary>
		/// Entries are matched by wInfo.name. Example: owning a weapon with ammo 30 and count 1,
		/// then adding 20, gives ammo 50 and count 2, saved through Modify. A new weapon gets the
		/// highest idx plus one and count 1.
		/// </summary>
		public Item Add(WeaponInfo wInfo, int ammo)
		{
			Item item = GetItemByModelKey(wInfo.name);
			if(item != null)
			{
				item.ammo += ammo;
				++item.count;
				Modify(item);
				return item;
			}

			int idx = 0;
			foreach(var ow in list.Values)
			{
				idx = Mathf.Max(idx, ow.idx);
				
			}
			++idx;
			item = new Item(idx, wInfo, ammo, 0);
			list.Add(idx, item);

			Save(idx, item, ammo, 1, 0);
			return item;
		}

		public void Modify(Item ow)
		{
			if(ow.idx < 1)
				return;

			Save(ow.idx, ow, ow.ammo, ow.count, ow.upgradeLevel);
		}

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
				Debug.Log("OwnedWeapons - Delete(" + idx + ") : " + e.Message);
				throw e;
			}
		}

		public void DeleteAll()
		{
			int[] keys = new int[list.Count];
			list.Keys.CopyTo(keys, 0);
			foreach(var idx in keys)
			{
				Delete(idx);
			}
		}


		/// <summary>
		/// Writes the ammo, count and upgradeLevel passed in rather than reading them from ow; only
		/// modelKey comes from ow.
		/// </summary>
		void Save(int idx, Item ow, int ammo, int count, int upgradeLevel)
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
			saveData.modelKey = ow.modelKey;
			saveData.ammo = ammo;
			saveData.count = count;
			saveData.upgradeLevel = upgradeLevel;
			PersistentData.serialData.EncFile(FName, saveData);
		}

		public bool ContainWeapon(string modelKey)
		{
			Item item = GetItemByModelKey(modelKey);
			return item != null;
		}
		public Item GetItemByModelKey(string modelKey)
		{
			foreach(var ow in list.Values)
			{
				if(modelKey.Equals(ow.modelKey))
				{
					return ow;
				}
			}
			return null;
		}

		public class Item
		{
			private int1 _idx;
			private string1 _modelKey;
			private int1 _ammo;
			private int1 _count;
			private int1 _equipedCount;
			private int1 _upgradeLevel;

			private WeaponInfo _wInfo;

			public Item(int idx, string modelKey, int ammo, int count, int upgradeLevel)
			{
				Init(idx, modelKey, ammo, count, upgradeLevel);
			}
			public Item(int idx, string modelKey, int ammo, int upgradeLevel)
			{
				Init(idx, modelKey, ammo, 1, upgradeLevel);
			}
			/// <summary>
			/// No idx is assigned here. OwnedSoldiers builds such an item for a soldier's basic
			/// weapon.
			/// </summary>
			public Item(string modelKey, int ammo, int upgradeLevel)
			{
				if(modelKey == string.Empty || modelKey == null)
				{
					throw new System.Exception("OwnedWeapon error");
				}
				Init(modelKey, ammo, 1, upgradeLevel);
			}

			public Item(int idx, WeaponInfo winfo, int ammo, int upgradeLevel)
			{
				Init(idx, winfo, ammo, 1, upgradeLevel);
				
			}

			public int idx{
				get{return _idx.val;}
				set{_idx.val = value;}
			}
			public string modelKey{
				get{return _modelKey.val;}
				set{_modelKey.val = value;}
			}
			public int ammo{
				get{return _ammo.val;}
				set{_ammo.val = value;}
			}

			public int count{
				get{return _count.val;}
				set{_count.val = value;}
			}
			public int equipedCount{
				get{return _equipedCount.val;}
				set{_equipedCount.val = value;}
			}

			public int upgradeLevel{
				get{return _upgradeLevel.val;}
				set{_upgradeLevel.val = value;}
			}
			
			public GameObject gObject{
				get{
					return ItemManager.sellWeapons[modelKey].gameObject;
				}
			}
			/// <summary>
			/// Fetched from sellWeapons once and cached. Every read then writes this item's
			/// upgradeLevel onto the shared WeaponInfo.
			/// </summary>
			public WeaponInfo wInfo{get{
				if(_wInfo == null)
				{
					_wInfo = ItemManager.sellWeapons[modelKey];
				}
				_wInfo.upgradeLevel = upgradeLevel;
				return _wInfo;
			}set{
				_wInfo = value;
				if(_wInfo)
				{
					modelKey = _wInfo.name;
				}
			}}

			void Init(int idx, string modelKey, int ammo, int count, int upgradeLevel)
			{
				// idx must be 1 or more, or exactly -999, and modelKey must be non-empty.
				if( !(idx == -999 || idx >= 1) || modelKey == string.Empty || modelKey == null)
				{
					throw new System.Exception("OwnedWeapon error");
				}
				this.idx = idx;
				Init(modelKey, ammo, count, upgradeLevel);
			}
			void Init(string modelKey, int ammo, int count, int upgradeLevel)
			{
				this.modelKey = modelKey;
				this.ammo = ammo;
				this.count = count;
				this.upgradeLevel = upgradeLevel;
			}
			/// <summary>
			/// Caches winfo directly through the wInfo setter, so later reads do not look it up in
			/// sellWeapons.
			/// </summary>
			void Init(int idx, WeaponInfo winfo, int ammo, int count, int upgradeLevel)
			{
				if(idx < 1 || winfo == null)
				{
					throw new System.Exception("OwnedWeapon error");
				}
				this.idx = idx;
				modelKey = winfo.name;
				wInfo = winfo;
				this.ammo = ammo;
				this.count = count;
				this.upgradeLevel = upgradeLevel;
			}
		}

		[System.Serializable]
		private class SaveItems
		{
			public int idx;
			public string modelKey;
			public int ammo;
			public int count;
			public int upgradeLevel;
		}
	}
}
