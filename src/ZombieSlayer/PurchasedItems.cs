/*
 * Records purchases as indexed items and keeps the whole list in one table file, rewritten on
 * every Add and Delete. Each Add overload refuses product IDs containing "ad1" by returning null.
 * The two shorter overloads supply the current timestamp and the next index, then pass them to the
 * overload that stores and saves.
 */
using UnityEngine;
using static Secure1;
using System.Collections.Generic;

namespace ZombieSlayer
{
	public class PurchasedItems
	{
		private string1 _tableFile;
		public Dictionary<int, Item> list = new Dictionary<int, Item>();

		public PurchasedItems()
		{
			tableFile = PersistentData.serialData.saveFileTable.purchasedItems;
			LoadData();

		}
		string tableFile{
			get{return _tableFile.val;}
			set{_tableFile.val = value;}
		}
		void LoadData()
		{
			var saveData = PersistentData.serialData.DecFile<SaveItems>(tableFile);
			if(saveData == null){
				saveData = new SaveItems();
			}
			// Saved entries are copied into Item objects keyed by their saved index; a repeated
			// index throws from Dictionary.Add.
			foreach(var si in saveData.list)
			{
				Item item = new Item(si.index, si.date1, si.productID, si.etc1, si.etc2);
				list.Add(si.index, item);
			}
		}

		public Item Add(string productID, string etc1 = "", string etc2 = "")
		{
            if (productID.Contains("ad1"))
                return null;

            // Local time, formatted as year-month-day and a 24-hour hour:minute:second.
            string date1= System.DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss");
			return Add(date1, productID, etc1, etc2);
		}
		public Item Add(string date1, string productID, string etc1 = "", string etc2 = "")
        {
            if (productID.Contains("ad1"))
                return null;

            // The next index is the maximum plus one, e.g. indices 1 and 4 give 5; an empty list
            // gives 1.
            int index = 0;
			foreach(var item in list.Values)
			{
				index = Mathf.Max(index, item.index);
			}
			++index;
			return Add(index, date1, productID, etc1, etc2);
		}
		public Item Add(int index, string date1, string productID, string etc1 = "", string etc2 = "")
		{
            if (productID.Contains("ad1"))
                return null;

            Item pItem = new Item(index, date1, productID, etc1, etc2);
			list.Add(index, pItem);
			Save();
			return pItem;
		}

		public void Delete(int idx)
		{
			try{
				// An unknown index is ignored, and no save happens.
				if(!list.ContainsKey(idx)) 
				{
					return;
				}
				list.Remove(idx);
				Save();
			}
			catch(System.Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Only the file is removed. list keeps its items, and the next Add writes them all back
		/// through Save.
		/// </summary>
		public void DeleteAll()
		{
			PersistentData.serialData.Delete(tableFile);
		}

		void Save()
		{
			var saveData = new SaveItems();
			foreach(var item in list.Values)
			{
				saveData.Add(item.index, item.date1, item.productID, item.etc1, item.etc2);
			}
			PersistentData.serialData.EncFile(tableFile, saveData);

		}

        /// <summary>
        /// True if any product ID ends in five characters whose parsed value exceeds 498, e.g. an
        /// ending of "00499". A shorter ID or a non-numeric ending makes Substring or int.Parse
        /// throw.
        /// </summary>
        public bool isNoAds
        {
			get{
				foreach(var pI in list.Values)
				{
                    string pKey = pI.productID.Substring(pI.productID.Length - 5);
                    int noAd = int.Parse(pKey);
                    if (noAd > 498)
                    {
                        return true;
                    }
                }
                return false;
			}
		}

        // idx는 맥스 idx값+1로만 사용해야 한다,
        public class Item
		{
			private int1 _index;
            private string1 _date1;
            private string1 _productID;
			private string1 _etc1;
			private string1 _etc2;
			
            public Item(int index, string date1, string productID, string etc1 = "", string etc2 = "")
			{
				this.index = index;
                this.date1 = date1;
                this.productID = productID;
                this.etc1 = etc1;
				this.etc2 = etc2;
			}
			public int index{get{return _index.val;}set{_index.val = value;}}
            public string date1{get{return _date1.val;}set{_date1.val = value;}}
            public string productID{get{return _productID.val;}set{_productID.val = value;}}
            public string etc1{get{return _etc1.val;}set{_etc1.val = value;}}
            public string etc2{get{return _etc2.val;}set{_etc2.val = value;}}
			
		}

		/// <summary>
		/// A plain mirror of Item with public fields so the list can be serialized. Save fills it
		/// afresh from list every time.
		/// </summary>
		[System.Serializable]
		private class SaveItems
		{
			public List<Item> list = new List<Item>();
            public void Add(int index, string date1, string productID, string etc1 = "", string etc2 = "")
            {
                Item item = new Item();
                item.index = index;
                item.date1 = date1;
                item.productID = productID;
                item.etc1 = etc1;
                item.etc2 = etc2;
				list.Add(item);
			}
			
			[System.Serializable]
			public class Item
			{
				public int index;
				public string date1;
                public string productID;
                public string etc1;
				public string etc2;
			}
		}
	}
}
