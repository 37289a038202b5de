/*
 * Maps equipped slot numbers to owned weapons and saves each slot to its own file through
 * PersistentData.serialData. A table file maps slot numbers to randomly generated file names.
 * LoadData reads the table, then each slot file, and rebinds the slot to the owned weapon whose
 * idx equals the saved owIdx, so ItemManager.ownedWeapons must be loadable first. Modify replaces
 * a slot and saves it. Delete removes the slot, rewrites or deletes the table, then deletes the
 * slot file.
 */
using UnityEngine;
using System.Collections.Generic;
using static Secure1;

namespace ZombieSlayer
{
	public class EquipedWeapons
	{
		private string1 _tableFile;
		public Dictionary<int, Item> list = new Dictionary<int, Item>();
		public Dictionary<int, string> Files = new Dictionary<int, string>();

		public EquipedWeapons(bool isLoad = true)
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
				tableFile = PersistentData.serialData.saveFileTable.equipedWeapons;
				Files = PersistentData.serialData.DecFile<Dictionary<int, string>>(tableFile);
				// A missing table gives null, which becomes an empty map so the loop below simply
				// does nothing.
				if(Files == null)
				{
					Files = new Dictionary<int, string>();
				}
				
				OwnedWeapons ownedWeapons = ItemManager.ownedWeapons;
				foreach(int el in Files.Keys)
				{
					var fName = Files[el];
					var saveData = PersistentData.serialData.DecFile<SaveItems>(fName);
					// Linear search for the owned weapon with the saved index. If none matches,
					// the slot is left out of list while its entry stays in Files.
					foreach(var wp in ownedWeapons.list.Values)
					{
						if(wp.idx == saveData.owIdx)
						{
							var item = new Item(el, wp);
							list.Add(el, item);
							break;
						}
					}
				}
			}
			catch(System.Exception e)
			{
				Debug.Log("EquipedWeapons - EquipedWeapons() : " + e.Message);
				throw e;
			}
		}

		public void Modify(int equipedLocation, OwnedWeapons.Item ow)
		{
			if(ow == null)
			{
				Delete(equipedLocation);
				return;
			}
			
			// An idx below 1 is ignored: the slot is left as it was and nothing is saved.
			if(ow.idx < 1)
				return;

			int el = equipedLocation;
			// Deleting first also drops the slot's file and table entry, so Save below creates a
			// fresh file name for it.
			if(list.ContainsKey(el))
			{
				Delete(el);
			}
			
			Item item = new Item(el, ow);
			list.Add(el, item);

			Save(item);
		}

		public void Delete(int equipedLocation)
		{
			try
			{
				int el = equipedLocation;
				if(!list.ContainsKey(el))
				{
					throw new System.Exception("EquipedWeapons - Delete : Wrong equipedLocation");
				}
				
				list.Remove(el);
				var Fname = Files[el];
				Files.Remove(el);
				
				// An empty table is deleted rather than written as an empty map.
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
				Debug.Log("EquipedWeapons - Delete(" + equipedLocation + ") : " + e.Message);
				throw e;
			}
		}

		public void DeleteAll()
		{
			// The keys are copied first because Delete removes entries from list, and list cannot
			// change while it is being enumerated.
			int[] keys = new int[list.Count];
			list.Keys.CopyTo(keys, 0);
			foreach(var k in keys)
			{
				Delete(k);
			}
		}

		/// <summary>
		/// Reuses the slot's file name if it is known. A new slot gets a name from
		/// GetRandomFilename(10), and the table is rewritten at once so it lists the file before
		/// the slot data is written.
		/// </summary>
		void Save(Item ew)
		{
			int el = ew.equipedLocation;
			string FName;
			if(Files.ContainsKey(el))
			{
				FName = Files[el];
			}
			else
			{
				FName = PersistentData.serialData.GetRandomFilename(10);
				Files.Add(el, FName);
				PersistentData.serialData.EncFile(tableFile, Files);
			}

			var saveData = new SaveItems();
			saveData.owIdx = ew.owIdx;
			saveData.equipedLocation = ew.equipedLocation;
			PersistentData.serialData.EncFile(FName, saveData);
		}

		public int ContainWeaponCount(string modelKey)
		{
			int count = 0;
			foreach(var ew in list.Values)
			{
				// modelKey is the receiver of Equals, so a null key throws here.
				if(modelKey.Equals(ew.oWeapon.modelKey))
				{
					++count;
				}
			}
			return count;
		}
		public Item GetItem(int equipedLocation)
		{
			int el = equipedLocation;
			if(!list.ContainsKey(el))
			{
				return null;
			}
			return list[el];
		}

		/// <summary>
		/// One equipped slot. The constructor reads oWeapon.idx, so a null weapon throws. owIdx is
		/// copied again whenever oWeapon is set to non-null.
		/// </summary>
		public class Item
		{
			private int1 _owIdx;
			private int1 _equipedLocation;
			private int1 _playBulletRemain;

			private OwnedWeapons.Item m_oWeapon;
			private Play m_play;

			public Item(int equipedLocation, OwnedWeapons.Item oWeapon)
			{
				owIdx = oWeapon.idx;
				m_oWeapon = oWeapon;
				this.equipedLocation = equipedLocation;
			}

			public int owIdx
			{
				get { return _owIdx.val; }
				set { _owIdx.val = value; }
			}

			public int equipedLocation
			{
				get { return _equipedLocation.val; }
				set { _equipedLocation.val = value; }
			}

			public int m_playBulletRemain
			{
				get { return _playBulletRemain.val; }
				set { _playBulletRemain.val = value; }
			}

			public OwnedWeapons.Item oWeapon{get{
				return m_oWeapon;
			}set{
				m_oWeapon = value;
				if(m_oWeapon != null)
				{
					owIdx = m_oWeapon.idx;
				}
			}}

			/// <summary>
			/// Created on first read. It holds a remaining-ammo counter that is 0 until set and is
			/// reset to 0 by Init.
			/// </summary>
			public Play play
			{
				get {
					if (m_play == null)
						m_play = new Play();
					return m_play;
				}
			}

			public class Play
			{
				int m_ammoRemain;

				public Play()
				{

				}
				public int ammoRemain
				{
					get { return m_ammoRemain; }
					set { m_ammoRemain = value; }
				}

				public void Init()
				{
					m_ammoRemain = 0;
				}

			}

		}

		/// <summary>
		/// Only the owned-weapon index and slot are stored; LoadData resolves the weapon again from
		/// that index.
		/// </summary>
		[System.Serializable]
		private class SaveItems
		{
			public int owIdx;
			public int equipedLocation;
		}
	}
}
