/*
 * Tracks which owned soldiers stand at named points, keyed by names such as "Point2". Add takes
 * the next free point name. Modify replaces or clears the soldier at a given name, and Delete
 * removes one, throwing when the name is absent. Nothing here is written to disk.
 */
using UnityEngine;
using System.Collections.Generic;
using static Secure1;

namespace ZombieSlayer
{
	public class DeployedSoldiers
	{
		public Dictionary<string, Item> list = new Dictionary<string, Item>();
		
		public DeployedSoldiers()
		{
			try
			{
				OwnedSoldiers myOs = ItemManager.ownedSoldiers;
			}
			catch(System.Exception e)
			{
				// Logs and rethrows, so a failure reading ItemManager.ownedSoldiers still stops
				// construction.
				Debug.Log("DeployedSoldiers - DeployedSoldiers() : " + e.Message);
				throw e;
			}
		}

		public void Add(OwnedSoldiers.Item os)
		{
			// Add names points from "Point2" on, taking the first name not in use, so with 0
			// deployed the first goes to "Point2" and a deleted soldier's name is used again.
			int index = 2;
			while(list.ContainsKey("Point" + index))
			{
				index++;
			}
			string tAddr = "Point" + index;
			Item item = new Item(tAddr, os);
			list.Add(tAddr, item);
		}
		/// <summary>
		/// A null soldier clears the point, and Delete throws if the point was empty. Otherwise any
		/// entry already there is removed first, so Dictionary.Add does not throw on the duplicate
		/// key.
		/// </summary>
		public void Modify(string deployedTransformName, OwnedSoldiers.Item os)
		{
			if(os == null)
			{
				Delete(deployedTransformName);
				return;
			}
			
			string tAddr = deployedTransformName; 
			if(list.ContainsKey(tAddr))
			{
				Delete(tAddr);
			}
			
			Item item = new Item(tAddr, os);
			list.Add(tAddr, item);
		}

		/// <summary>
		/// An unknown name throws; the catch logs the message and rethrows the same exception to
		/// the caller.
		/// </summary>
		public void Delete(string deployedTransformName)
		{
			try
			{
				string tAddr = deployedTransformName;
				if(!list.ContainsKey(tAddr))
				{
					throw new System.Exception("DeployedSoldiers - Delete : Wrong deployedTransformName.");
				}
				
				list.Remove(tAddr);

			}
			catch(System.Exception e)
			{
				Debug.Log("DeployedSoldiers - Delete(" + deployedTransformName + ") : " + e.Message);
				throw e;
			}
		}

		public void Reset()
		{
			list = new Dictionary<string, Item>();
			list.Clear();
		}

		/// <summary>
		/// Pairs a point name with an owned soldier. Setting oSoldier to non-null copies its idx
		/// into oSoldierIdx, while null leaves the old index in place.
		/// </summary>
		public class Item
		{
			private int1 _oSoldierIdx;
			public string deployedTransformName; 
			
			private OwnedSoldiers.Item m_soldier;

			public Item(string deployedTransformName, OwnedSoldiers.Item oSoldier)
			{
				this.oSoldier = oSoldier;
				this.deployedTransformName = deployedTransformName;
			}

			public int oSoldierIdx{get{return _oSoldierIdx.val;}set{_oSoldierIdx.val = value;}}

			public OwnedSoldiers.Item oSoldier{get{
				return m_soldier;
			}set{
				m_soldier = value;
				if(m_soldier != null)
				{
					oSoldierIdx = m_soldier.idx;
				}
			}}
		}
	}
}
