/*
 * Builds a mix of six enemy kinds, each an Item with a power cost per enemy, a share, a count and
 * an exclude flag, and works out the counts. SetCounts fixes the counts and derives the budget
 * from them. SetRatio stores the shares, and SetEnemysByRatio normalises them through RatioNormal,
 * moving the shares of excluded kinds, then spends a budget kind by kind in items1 order. Every
 * constructor calls Init, which builds items1; the sums and lookups walk that array. All numbers
 * and flags are stored in Secure1 wrapper structs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZombieSlayer {
public class EnemyTypes1 {

	public class Item {
		public string m_name;
        /// <summary>
        /// These Secure1 structs are fields, so the properties below call val on the field itself
        /// and each set updates it in place.
        /// </summary>
        private Secure1.float1 _unitPower;
        private Secure1.float1 _ratio;
        private Secure1.float1 _targetRatio;
        private Secure1.bool1 _isExclude;
        private Secure1.int1 _count;

		public Item(string name, float power, int count=0) {
			m_name = name;
			m_unitPower = power;
			m_ratio = 0f;
			m_count = 0;
            m_targetRatio = -1f;
		}

        public float m_unitPower {
            get { return _unitPower.val; }
            set { _unitPower.val = value; }
        }
        public float m_ratio {
            get { return _ratio.val; }
            set { _ratio.val = value; }
        }
        public float m_targetRatio {
            get { return _targetRatio.val; }
            set { _targetRatio.val = value; }
        }
        public bool m_isExclude {
            get { return _isExclude.val; }
            set { _isExclude.val = value; }
        }
        public int m_count {
            get { return _count.val; }
            set { _count.val = value; }
        }

		public float sumPower {
			get { return m_unitPower * m_count; }
		}
	}

	// 확률값 가져오기 위한 목록
	public Item[] items1;

	public Item m_small = new Item("small", 1f);
	public Item m_big = new Item("big", 4f);
	public Item m_giant = new Item("giant", 11f);
	public Item m_fast = new Item("fast", 1.7f);
	public Item m_dog = new Item("dog", 1f);
	public Item m_crawl = new Item("crawl", 1f);

    // 임시, 일반 확률
	private Secure1.float1 _ratioNormal1;
    public float m_ratioNormal1 {
        get { return _ratioNormal1.val; }
        set { _ratioNormal1.val = value; }
    }

    // 화폐(권력)의 원시적 개념
	private Secure1.float1 _initPower;
    public float m_initPower {
        get { return _initPower.val; }
        set { _initPower.val = value; }
    }
	public float remainPower {
		get { return m_initPower - sumPower;}
	}

	public int totalCount {
		get{
			int sum = 0;
			foreach(Item item in items1) {
				sum += item.m_count;
			}
			return sum;
		}
	}

	public float sumPower {
		get {
			float sum = 0;
			foreach (Item item in items1) {
                sum += item.sumPower;
			}
			return sum;
		}
	}

	private Secure1.bool1 _isSetRatio;
    public bool m_isSetRatio {
        get { return _isSetRatio.val; }
        set { _isSetRatio.val = value; }
    }
	private Secure1.bool1 _isSetCount;
    public bool m_isSetCount {
        get { return _isSetCount.val; }
        set { _isSetCount.val = value; }
    }
	#region function

	public EnemyTypes1(){ Init(); }

	public EnemyTypes1(int small, int big, int giant, int fast, int dog, int crawl) {

		Init ();

		SetCounts (small, big, giant, fast, dog, crawl);
	}
    public EnemyTypes1(float small, float big, float giant, float fast, float dog, float crawl) {

        Init();

        SetRatio(small, big, giant, fast, dog, crawl);
    }
    /// <summary>
    /// Exclude flags can be set before Init because the Item objects come from field initialisers,
    /// which run before the constructor body, and Init does not reset them.
    /// </summary>
    public EnemyTypes1(bool isExcludeGiant, bool isExcludeBig, bool isExcludeFast, bool isExcludeDog) {

        m_giant.m_isExclude = isExcludeGiant;
        m_big.m_isExclude = isExcludeBig;
        m_fast.m_isExclude = isExcludeFast;
        m_dog.m_isExclude = isExcludeDog;

        Init();
    }

	private void Init () {

		// The order is giant, big, fast, dog, crawl, small. SetEnemysByRatio walks this order and
		// gives the leftover budget to the last kind with a share, which is small whenever its
		// share is above 0.
		items1 = new Item[]{ m_giant, m_big, m_fast, m_dog, m_crawl, m_small };

		m_isSetRatio = false;
		m_isSetCount = false;
	}

	public void SetCounts(int small, int big, int giant, int fast, int dog, int crawl)
	{
		m_small.m_count = small;
		m_big.m_count = big;
		m_giant.m_count = giant;
		m_fast.m_count = fast;
		m_dog.m_count = dog;
		m_crawl.m_count = crawl;

		// The budget is derived from the counts. For example, small 10, big 2, giant 1 and the
		// rest 0 give 10 + 8 + 11 = 29, which leaves remainPower at 0.
		m_initPower = m_small.sumPower
			+ m_big.sumPower
			+ m_giant.sumPower
			+ m_fast.sumPower
			+ m_dog.sumPower
			+ m_crawl.sumPower;

		m_isSetCount = true;
	}
	public void SetRatio(float small, float big, float giant, float fast, float dog=0, float crawl=0) 
	{
		// The fast and dog shares are taken out of the small share, and the result is clamped at
		// 0. For example, small 0.7, fast 0.2 and dog 0.1 leave 0.4, while small 0.2 with fast 0.3
		// leaves 0. Nothing is normalised here.
		small = small - fast - dog;
		small = Mathf.Max (small, 0f);

		m_small.m_ratio = small;
		m_big.m_ratio = big;
		m_giant.m_ratio = giant;
		m_fast.m_ratio = fast;
		m_dog.m_ratio = dog;
		m_crawl.m_ratio = crawl;

		m_isSetRatio = true;
	}

	/// <summary>
	/// A name that is not in items1 reaches SetItemCount, which ignores it: no kind holds it.
	/// </summary>
	public void AddEnemyType(string name, int count) {

		// 이미 있는 타입에 추가
		Item item = GetItem (name);
		if (item == null) {
			SetItemCount (name, count);
		} else {
			item.m_count += count;
		}
	}
	public Item GetItem(string name){

		foreach (Item item in items1) {
			// Only the query is trimmed. Stored names are compared exactly and case-sensitively,
			// the first match wins, and a null name throws at Trim.
			if (item.m_name == name.Trim ())
				return item;
		}
		return null;
	}

	public string ToStringItems() {

		string str = "small:" + GetItem ("small").m_count
					+", big:" + GetItem("big").m_count
					+", giant:" + GetItem("giant").m_count
					+", fast:" + GetItem("fast").m_count
					+", dog:" + GetItem("dog").m_count;
		return str;

	}
	public string ToStringExcludes() {

		string str = string.Empty;
		if(m_giant.m_isExclude)
			str += ", Giant";
		if(m_big.m_isExclude)
			str += ", Big";
		if(m_fast.m_isExclude)
			str += ", Fast";
		if(m_dog.m_isExclude)
			str += ", Dog";

		// Each excluded kind adds ", Name". If any was added, the leading ", " is cut and the list
		// is bracketed, as in "[Giant, Fast]"; with none excluded, the result is empty.
		if(str.Length > 2) {
			str = str.Substring(2);
			str = "["+str + "]";
		}

		return str;
	}
	public string ToStringRatio() {

		string str = string.Empty;
		for (int i = 0; i < items1.Length; i++) {
			Item item = items1 [i];
			string temp = item.m_name + ":" + item.m_ratio;
			if (str == string.Empty) {
				str = temp;
			} else {
				str += ", "+temp;
			}
		}

		return str;
	}
	public void SetItemCount (string name, int count) 
	{
		Item item = GetItem (name);
		if (item != null)
			item.m_count = count;
	}

	public void RatioNormal () {
		// The method works on local copies, then writes all six shares back. Excluded shares move
		// to other kinds: giant and big together go to small, giant alone goes to big, big alone
		// goes to small, and fast and dog each go to small.
		float ratioSmall = m_small.m_ratio;
		float ratioBig = m_big.m_ratio;
		float ratioGiant = m_giant.m_ratio;
		float ratioFast = m_fast.m_ratio;
		float ratioDog = m_dog.m_ratio;
		float ratioCrawl = m_crawl.m_ratio;

		// Item 제외되면 다른 쪽으로 몰림
		if (m_giant.m_isExclude && m_big.m_isExclude) {
			ratioSmall = ratioSmall + ratioBig + ratioGiant;
			ratioGiant = 0;
			ratioBig = 0;
		} else if (m_giant.m_isExclude) {

			ratioBig += ratioGiant;
			ratioGiant = 0;
		} else if (m_big.m_isExclude) {
			ratioSmall += ratioBig;
			ratioBig = 0;
		}

		if (m_fast.m_isExclude) {
			ratioSmall += ratioFast;
			ratioFast = 0;
		}

		if (m_dog.m_isExclude) {
			ratioSmall += ratioDog;
			ratioDog = 0;
		}

		// bound
		ratioSmall = Mathf.Max (ratioSmall, 0f);

		// ratio의 합이 1이 되도록 normalization
		float sum = ratioSmall + ratioBig + ratioGiant + ratioFast + ratioDog + ratioCrawl;
		// Dividing by the sum makes the shares add up to 1, so small 1, big 0.5 and giant 0.5
		// become 0.5, 0.25 and 0.25. If every share is 0, each division is 0f/0f, and no kind then
		// passes the share > 0 test in SetEnemysByRatio.
		m_small.m_ratio = ratioSmall / sum;
		m_big.m_ratio = ratioBig / sum;
		m_giant.m_ratio = ratioGiant / sum;
		m_fast.m_ratio = ratioFast / sum;
		m_dog.m_ratio = ratioDog / sum;
		m_crawl.m_ratio = ratioCrawl / sum;

	}
	/// <summary>
	/// power를 매개 변수로 자동으로 수량을 계산한다.
	/// </summary>
	/// <param name="initPower">Power.</param>
	public void SetEnemysByRatio(float initPower) {

		// Shares must be normalised before sharedItems is built so excluded kinds, now at 0, are left
		// out.
		RatioNormal ();

		// Only kinds with a share above 0 take part, in items1 order. Kinds left out keep whatever
		// count they had, and that count still counts against remainPower.
		List<Item> sharedItems = new List<Item> ();
		for (int i = 0; i < items1.Length; i++) {
			if (items1 [i].m_ratio > 0) {
				sharedItems.Add (items1 [i]);
			}
		}

		// This is set before the loop because remainPower reads it on every pass.
		m_initPower = initPower;
		// The loop stops once less than 1 power is left, and kinds not reached keep their earlier
		// counts.
		for (int i = 0; i < sharedItems.Count; i++) {

			// 완료
			if (remainPower < 1)
				break;

			Item item = sharedItems [i];

			// 마지막 놈 다 넣기
			if (i == sharedItems.Count-1) {
				// The last kind takes everything left, rounded down, so 80 left at unit power 1
				// gives 80.
				item.m_count = (int)(remainPower / item.m_unitPower);
				break;
			}

			// 개수를 구한다.
			int count = 0;
			// Take a budget of 100 with shares giant 0.1, big 0.2 and small 0.7. Giant's 10 is not
			// above its unit power of 11, so giant gets 0. Big's 20 gives 5, and small, as the
			// last kind, gets the remaining 80. The test is strict, so a share exactly equal to
			// the unit power also gives 0.
			float powerShare = m_initPower * item.m_ratio;
			if (powerShare > item.m_unitPower) {
				count = (int)(powerShare / item.m_unitPower);
			}
			item.m_count = count;
		}

	}
	#endregion
	}

}
