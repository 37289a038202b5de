/*
 * Lays out scenes over a grid of 13 week columns, each with 7 row slots, and prints the layout in
 * two text forms. Calc reads tab-separated lines giving a scene, a copy count and a one-based
 * first week. It puts one copy of each scene in its first week, then spreads the remaining copies
 * over later weeks chosen through Functions1.SuffleRandomInt. Every placement decrements the count
 * on the same item object, which is how both Add methods know when a scene is done. A failed
 * spread throws the layout away and rebuilds it, up to ten times.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Text;

public class PhaseEditor1 : MonoBehaviour 
{
	public InputField m_textPhaseKind;
	public Text m_textResult;
	public InputField m_Result;

	private PahsePlacemenTable table = new PahsePlacemenTable ();

	void Start () 
	{
		Button CalcBtn = transform.Find ("Button1").GetComponent<Button>();
		CalcBtn.onClick.AddListener(() => {
			Calc(m_textPhaseKind.text);
		});

		Button EncBtn = transform.Find ("Button2").GetComponent<Button>();
		// Button2 logs the ASCII code of the first character in InputField1; with an empty field
		// the byte array is empty and bytes[0] throws.
		EncBtn.onClick.AddListener(() => {
			InputField inputfield = transform.Find("InputField1").GetComponent<InputField>();
			
			byte[] bytes = Encoding.ASCII.GetBytes(inputfield.text);
			Debug.Log("ASCII : "+ bytes[0]);
		});
	}

	public void Calc(string txt)
	{
		// Splitting on each newline character means a \r\n line end yields an empty entry between
		// the two characters; the blank-line check below drops it.
		string[] lines = txt.Split(Environment.NewLine.ToCharArray());

		List<PahsePlacemenSorceItem> sourceItems = new List<PahsePlacemenSorceItem> ();

		foreach(string line in lines)
		{
			if(line.Trim() == string.Empty)
				continue;
			
			// Each line holds scene, count and first week separated by tabs, e.g. Forest, 3 and 2
			// asks for three copies of Forest, the first in Week 2 (column index 1). Fewer than
			// three fields or a non-number makes Calc throw.
			string[] fields = line.Split(new char[]{'\t'});
			string scene = fields[0];
			int count = int.Parse(fields[1]);
			int first = int.Parse(fields[2]);


			sourceItems.Add (new PahsePlacemenSorceItem (scene, count, first));

		}

		// Counts failed attempts for the output text; if all ten attempts fail, neither output
		// field is changed.
		int repeatCount = 0;
		for(int i=0; i<10; i++)
		{
			// Each attempt starts from an empty table and the full counts, so a failed random
			// layout leaves nothing behind.
			table = new PahsePlacemenTable ();
			var attemptItems = sourceItems.ConvertAll(s0 => new PahsePlacemenSorceItem(s0.scene, s0.count, s0.first));
			
			for(int j=0; j<attemptItems.Count; j++)
			{
				PahsePlacemenSorceItem item = attemptItems[j];
				// First copies go into column first-1 because first is one-based. This call skips
				// the full-column check, so an eighth scene with the same first week makes Col.Add
				// throw.
				table.Add(item.first-1, ref item);
			}
			
			bool failed = false;
			for(int j=0; j<attemptItems.Count; j++)
			{
				PahsePlacemenSorceItem item = attemptItems[j];

				// Only scenes with copies left after their first placement are spread; one failure
				// abandons this attempt.
				if(item.count > 0 && !table.Add(ref item))
				{
					repeatCount++;
					failed = true;
					break;
				}
					
			}

			if(failed)
				continue;

			{			
				string s = string.Empty;
				// Both outputs walk columns in week order and rows in slot order; a slot left
				// empty still prints, with no scene text.
				for(int week_i=0; week_i < table.cols.Length; week_i++)
				{
					s += "\n\ncate1 = AddCate1(\"Week " + (week_i+1) + "\");";
					var col_i = table.cols[week_i];
					
					foreach(var slot in col_i.items)
					{
						s += "\nAddPhase(ref cate1, \"" + slot.scene + "\");";
					}	
				}
				s += "\n\nCount = " + table.count + ", repeaCount = " + repeatCount;
				m_Result.text = s;
			}

			{			
				string s = string.Empty;
				for(int week_i=0; week_i < table.cols.Length; week_i++)
				{
					s += "\n[Week " + (week_i+1) + "]";
					var col_i = table.cols[week_i];
					
					foreach(var slot in col_i.items)
					{
						s += "\n" + slot.row + ": " + slot.scene;
					}	
				}
				s += "\n\nCount = " + table.count + ", repeaCount = " + repeatCount;
				m_textResult.text = s;
			}
			
			break;
		}
	}

	private class PahsePlacemenTable
	{
		private bool _completed = false;
		public void Add(int col, ref PahsePlacemenSorceItem item)
		{
			cols [col].Add (ref item);
			count++;
		}

		public bool Add(ref PahsePlacemenSorceItem item)
		{
			// Visits the columns Functions1.SuffleRandomInt yields for item.first through
			// colCount-1, the weeks after the first placement; the third argument is the size of
			// that span, e.g. first 3 gives indices 3 to 12, ten columns. Each open column takes
			// one copy and true returns once the count drops below 1; running out of columns
			// returns false with some copies already placed.
			foreach(var col in Functions1.SuffleRandomInt(item.first, colCount -1, colCount - item.first, false))
			{
				if(cols[col].completed)
					continue;

				cols[col].Add(ref item);
				count++;

				if(item.count < 1)
					return true;
			}

			return false;
		}

		/// <summary>
		/// True once every column is full; the first true result is cached in _completed so later
		/// reads skip the scan.
		/// </summary>
		public bool completed
		{
			get
			{
				if(_completed)
					return true;

				foreach(var col_i in cols)
				{
					if(!col_i.completed)
						return false;
				}
				_completed = true;
				return true;
			}
		}	
		public int colCount = 13;
		public int rowCount = 7;
		public Col[] cols;
		public int count = 0;

		public PahsePlacemenTable()
		{
			_completed = false;
			cols = new Col[colCount];
			for(int i = 0; i < cols.Length; i++)
			{
				// Weeks are numbered from 1 while the array index starts at 0.
				cols[i] = new Col(i+1, rowCount);
			}
		}

		public class Col
		{
			public Col(int week, int rowcount)	
			{
				_completed = false;
				this.week = week;
				items = new Item[rowcount];
				for(int i = 0; i < items.Length; i++)
				{
					items[i] = new Item(i+1);
				}
			}
			private bool _completed = false;
			/// <summary>
			/// A column is full when no slot has an empty scene; a true result is cached.
			/// </summary>
			public bool completed
			{
				get
				{
					if(_completed)
						return true;

					foreach(var item in items)
					{
						if(item.scene == string.Empty)
							return false;
					}
					_completed = true;
					return true;
				}
			}

			public Item[] items;
			public int week;

			public void Add(ref PahsePlacemenSorceItem item)
			{
				// Tries slot indices 0 to items.Length-1 in the order Functions1.SuffleRandomInt
				// gives, fills the first empty one and uses up one copy; the throw below is
				// reached only when no slot was empty.
				foreach(int index_i in Functions1.SuffleRandomInt(0, items.Length-1, items.Length, false))
				{
					if(items[index_i].scene == string.Empty)
					{
						items[index_i].scene = item.scene;

						item.count--;
						return;
					}
				}
				throw new Exception("err111");
			}

			public class Item
			{
				public int row;
				public string scene = string.Empty;

				public Item(int row)
				{
					this.row = row;
					scene = string.Empty;
				}
			}
		}
	}
	private class PahsePlacemenSorceItem
	{
		public string scene = string.Empty;
		public int count = 0;

		public int first = 0;

		public PahsePlacemenSorceItem(string scene, int count, int first)
		{
			this.scene = scene;
			this.count = count;
			this.first = first;
		}
	}
}
