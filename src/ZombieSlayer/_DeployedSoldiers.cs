using System;
using UnityEngine;
using System.Collections.Generic;

namespace ZombieSlayer {
	// 투입된 병사들...
	public class _DeployedSoldiers {
		/// <summary>
		/// Name of the encrypted table file that maps each deployed position name to the file
		/// holding that position's saved soldier index.
		/// </summary>
		string tableFile;	// 요런 형식으로 파일이름이 들어감. "DeployedSoldiers1325_16521156515145654651651_654_518514.dat"
		/// <summary>
		/// Keyed by deployed position name. Holds only positions whose saved soldier index matched
		/// an owned soldier at load time.
		/// </summary>
		public Dictionary<string, Item> list = new Dictionary<string, Item>();
		/// <summary>
		/// Keyed by deployed position name, with the random save file name as the value. It can
		/// hold entries that have no match in list.
		/// </summary>
		public Dictionary<string, string> Files = new Dictionary<string, string>();

		/// <summary>
		/// Rebuilds the deployed soldiers from the table file, matching each saved index against
		/// ItemManager.ownedSoldiers. Owned soldiers must therefore already be loaded. Any failure
		/// is logged and rethrown.
		/// </summary>
		public _DeployedSoldiers() {
			try {
				this.tableFile = PersistentData.serialData.saveFileTable.deployedSoldiers;

				// 기존 저장된 데이터를 파일에서 메모리로 로드...
				this.Files = PersistentData.serialData.DecFile<Dictionary<string, string>>(tableFile);

				// A missing or unreadable table is treated as having no deployed soldiers.
				if (this.Files == null) {
					this.Files = new Dictionary<string, string>();
				}

				OwnedSoldiers so = ItemManager.ownedSoldiers;

				foreach (string deployedTransformName in this.Files.Keys) {
					// 파일불러오기
					string file = this.Files[deployedTransformName];
					SaveItems items = PersistentData.serialData.DecFile<SaveItems>(file);
					// Save writes the table before the item file, so a position whose item file is
					// missing or unreadable (an interrupted Save) is skipped.
					if (items == null) {
						continue;
					}

					// 전체 로드되어있는거에서 oSoldierIdx 컴퍼해서 아이템 찾기...
					foreach (OwnedSoldiers.Item oSoldier in so.list.Values) {
						// Soldiers are matched by idx. If no owned soldier has the saved idx, the
						// position is skipped and its file entry stays in Files.
						if (oSoldier.idx == items.oSoldierIdx) {
							Item newItem = new Item(items.deployedTransformName, oSoldier);
							// The key is the name stored inside the item file, not the table key.
							// Two files holding the same name make Add throw.
							this.list.Add(items.deployedTransformName, newItem);
							break;
						}
					}
				}
			}
			catch (Exception err) {
				Debug.Log("DeployedSoldiers - DeployedSoldiers() : " + err.Message);
				throw err;
			}
		} // end function

		/// <summary>
		/// Places os at the position, replacing whatever soldier is already there. A null os clears
		/// the position instead, and Delete throws if nothing was placed there.
		/// </summary>
		public void Modify(string deployedTransformName, OwnedSoldiers.Item os) {
			if (os == null) {
				this.Delete(deployedTransformName);
				return;
			}

			string tmp = deployedTransformName;

			if (this.list.ContainsKey(tmp)) {
				// Removing first also drops the old file mapping. Save then makes a new random
				// file for this position.
				this.Delete(tmp);
			}

			Item item = new Item(tmp, os);
			this.list.Add(tmp, item);

			this.Save(item);
		} // end function

		/// <summary>
		/// 오울 솔저를 인벤토리에서 지우기.
		/// </summary>
		public void Delete(string deployedTransformName) {
			try {
				string tmp = deployedTransformName;

				if (!this.list.ContainsKey(tmp)) {
					// Callers such as Modify with a null soldier must only clear positions that
					// currently hold a soldier.
					throw new Exception("DeployedSoldiers - Delete : Wrong deployedTransformName.");
				}

				this.list.Remove(tmp);

				// 지울 파일 이름을 선택하고...
				string file = this.Files[tmp];
				this.Files.Remove(tmp);

				// The table is rewritten before the item file is deleted. An interruption between
				// the two steps leaves an orphan file, not a table entry pointing at a missing
				// file.
				PersistentData.serialData.EncFile(this.tableFile, this.Files);

				PersistentData.serialData.Delete(file);
			}
			catch (Exception err) {
				Debug.Log("DeployedSoldiers - Delete(" + deployedTransformName + ") : " + err.Message);
				throw err;
			}
		} // end function

		/// <summary>
		/// Writes one position's soldier index to its own file. The file name is reused if the
		/// position is already mapped.
		/// </summary>
		private void Save(Item ds) {
			string transfromName = ds.deployedTransformName;
			string file;

			if (this.Files.ContainsKey(transfromName)) {
				file = this.Files[transfromName];
			}
			else {
				// A new position gets a random name of length 10. The table is saved right away so
				// the name is known on the next launch before the item file exists.
				file = PersistentData.serialData.GetRandomFilename(10);
				this.Files.Add(transfromName, file);

				PersistentData.serialData.EncFile(this.tableFile, this.Files);
			}

			SaveItems items = new SaveItems();
			items.oSoldierIdx = ds.oSoldierIdx;
			items.deployedTransformName = transfromName;
			PersistentData.serialData.EncFile(file, items);
		} // end function

		[Serializable]
		class SaveItems {
			public int oSoldierIdx;				// 보유중인 전체 병사 리스트 중에 선택하여 이 변수에 저장하여 사용자에게 입력한다.(serial)
			public string deployedTransformName;
		} // end class

		/// <summary>
		/// 투입된 병사 리스트...
		/// </summary>
		public class Item {
			/// <summary>
			/// The index is kept in Secure1.int1 rather than a plain int, like the values in
			/// PersistentData.
			/// </summary>
			private Secure1.int1 _oSoldierIdx = new Secure1.int1();
			public string deployedTransformName;
			private OwnedSoldiers.Item m_soldier = null;

			/// <summary>
			/// The soldier is set first so the property setter copies its idx into oSoldierIdx.
			/// </summary>
			public Item(string deployedTransformName, OwnedSoldiers.Item oSoldier) {
				this.oSoldier = oSoldier;
				this.deployedTransformName = deployedTransformName;
			} // end function

			public int oSoldierIdx {
				get {
					return this._oSoldierIdx.val;
				}

				set {
					this._oSoldierIdx.val = value;
				}
			}

			/// <summary>
			/// 오너 솔저 아이템을 설정 또는 불러온다.
			/// </summary>
			public OwnedSoldiers.Item oSoldier {
				get {
					return this.m_soldier;
				}
				set {
					this.m_soldier = value;

					// Setting null keeps the previous index.
					if (this.m_soldier != null) {
						this.oSoldierIdx = this.m_soldier.idx;
					}
				}
			} // end property
		} // end class
	} // end class
} // end namespace
