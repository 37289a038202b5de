/*
 * Masks values held in memory by XOR-ing the characters of their text form with a per-value random
 * key. SetSecureString does the XOR, and since XOR with the same key undoes itself,
 * GetSecureString reverses it by calling it again. Each wrapper struct turns its value into a
 * string, masks it with a key drawn on first use, and parses it back on read, giving 0, false or
 * empty when nothing is stored or parsing fails. floatList1 keeps float1 values, so each element
 * has its own key.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Secure1 {

    #region
    private static int xorCode = (Random.Range(0, 10000) + Random.Range(0, 10000) + Random.Range(0, 10000)).GetHashCode();

    /// <summary>
    /// Basic security - replace with something better!
    /// data : string data to xor
    /// </summary>
    /// <returns>The secure string.</returns>
    public static string SetSecureString(string data, int xor)
    {
        string encodeString = string.Empty;
        // Each UTF-16 unit of data is read as an int, XOR-ed with xor and turned back into a
        // character. For example, with xor 100, '5' is 53, and 53 ^ 100 = 81 gives 'Q'; 81 ^ 100 =
        // 53 brings '5' back. A null data throws at data.Length, and an empty one returns empty.
        for (int i = 0; i < data.Length; i++)
        {
            int encodeChar = System.Convert.ToInt32(data[i]);
            encodeChar ^= xor;
            encodeString += char.ConvertFromUtf32(encodeChar);
        }

        return encodeString;
    }

    public static string GetSecureString(string data, int xor)
    {
        // Null and empty input return empty without reaching SetSecureString, which would throw on
        // null.
        if (data == null)
            return string.Empty;

        if (data == string.Empty)
            return string.Empty;

        // Decoding is the same XOR as encoding, because applying one key twice restores the text.
        return SetSecureString(data, xor);
    }
    #endregion

    #region structure
    /// <summary>
    /// Key and masked text live in the same struct value, so a copy carries both and decodes the
    /// same way.
    /// </summary>
    public struct string1
    {
        public bool HasValue;   // if use this struct, this value must set to true.
        /// <summary>
        /// Zero means no key has been drawn yet. A drawn key is the sum of three Random.Range(1,
        /// 10000) draws, so it lies between 3 and 29997, is never 0, and is drawn only once per
        /// value.
        /// </summary>
        private int xorCode;
        private string _val;
        public string val1
        {
            get
            {
                if (_val == null) return string.Empty;
                if (_val == string.Empty) return string.Empty;
                return string.Empty;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                HasValue = true;
            }
        }

        public string val
        {
            get
            {
                if (_val == null) return string.Empty;
                if (_val == string.Empty) return string.Empty;
                // _val is only written by the setter, which draws the key first, so a non-empty
                // _val already has its key here.
                if (xorCode == 0) xorCode = (Random.Range(1, 10000) + Random.Range(1, 10000) + Random.Range(1, 10000)).GetHashCode();
                return GetSecureString(_val, xorCode);
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                HasValue = true;
                if (xorCode == 0) xorCode = (Random.Range(1, 10000) + Random.Range(1, 10000) + Random.Range(1, 10000)).GetHashCode();
                // Later sets reuse the key drawn on the first set.
                _val = SetSecureString(value, xorCode);
            }
        }
    }

    public struct int1
    {
        public bool HasValue;   // if use this struct, this value must set to true.
        private int xorCode;
        private string _val;
        public int val1
        {
            get
            {
                if (_val == null) return 0;
                if (_val == string.Empty) return 0;
                return 0;
            }
            set
            {
                HasValue = true;
            }
        }
        public int val
        {
            get
            {
                if (_val == null) return 0;
                if (_val == string.Empty) return 0;
                if (xorCode == 0) xorCode = (Random.Range(1, 10000) + Random.Range(1, 10000) + Random.Range(1, 10000)).GetHashCode();
                int iResult = 0;
                // Decoded text that does not parse gives 0, the same result as an unset value.
                if (!int.TryParse(GetSecureString(_val, xorCode), out iResult))
                    return 0;

                return iResult;
            }
            set
            {
                HasValue = true;
                if (xorCode == 0) xorCode = (Random.Range(1, 10000) + Random.Range(1, 10000) + Random.Range(1, 10000)).GetHashCode();
                // The int is kept as its decimal text, so 42 is masked as "42" and read back by
                // int.TryParse in the getter.
                _val = SetSecureString(value.ToString(), xorCode);
            }
        }
    }

    public struct long1
    {
        public bool HasValue;   // if use this struct, this value must set to true.
        private int xorCode;
        private string _val;
        public long val1
        {
            get
            {
                if (_val == null) return 0;
                if (_val == string.Empty) return 0;
                return 0;
            }
            set
            {
                HasValue = true;
            }
        }
        public long val
        {
            get
            {
                if (_val == null) return 0;
                if (_val == string.Empty) return 0;
                if (xorCode == 0) xorCode = (Random.Range(1, 10000) + Random.Range(1, 10000) + Random.Range(1, 10000)).GetHashCode();
                long iResult = 0;
                if (!long.TryParse(GetSecureString(_val, xorCode), out iResult))
                    return 0;

                return iResult;
            }
            set
            {
                HasValue = true;
                if (xorCode == 0) xorCode = (Random.Range(1, 10000) + Random.Range(1, 10000) + Random.Range(1, 10000)).GetHashCode();
                _val = SetSecureString(value.ToString(), xorCode);
            }
        }
    }

    public struct float1
    {
        public bool HasValue;   // if use this struct, this value must set to true.
        private int xorCode;
        private string _val;
        public float val1
        {
            get
            {
                if (_val == null) return 0;
                if (_val == string.Empty) return 0;
                return 0;
            }
            set
            {
                HasValue = true;
            }
        }
        public float val
        {
            get
            {
                if (_val == null) return 0;
                if (_val == string.Empty) return 0;
                if (xorCode == 0) xorCode = (Random.Range(1, 10000) + Random.Range(1, 10000) + Random.Range(1, 10000)).GetHashCode();
                float iResult = 0;
                if (!float.TryParse(GetSecureString(_val, xorCode), out iResult))
                    return 0;

                return iResult;

            }
            set
            {
                HasValue = true;
                if (xorCode == 0) xorCode = (Random.Range(1, 10000) + Random.Range(1, 10000) + Random.Range(1, 10000)).GetHashCode();
                // The float goes through its ToString text and is read back with float.TryParse in
                // the getter.
                _val = SetSecureString(value.ToString(), xorCode);
            }
        }
    }

    public struct bool1
    {
        public bool HasValue;   // if use this struct, this value must set to true.
        private int xorCode;
        private string _val;
        public bool val
        {
            get
            {
                if (_val == null) return false;
                if (_val == string.Empty) return false;
                if (xorCode == 0) xorCode = (Random.Range(1, 10000) + Random.Range(1, 10000) + Random.Range(1, 10000)).GetHashCode();
                bool iResult = false;
                if (!bool.TryParse(GetSecureString(_val, xorCode), out iResult))
                    return false;

                return iResult;
            }
            set
            {
                HasValue = true;
                if (xorCode == 0) xorCode = (Random.Range(1, 10000) + Random.Range(1, 10000) + Random.Range(1, 10000)).GetHashCode();
                // bool.ToString gives "True" or "False", which bool.TryParse accepts in the
                // getter; an unset value reads as false.
                _val = SetSecureString(value.ToString(), xorCode);
            }
        }
    }


    public class floatList1
    {
        private List<float1> _vals = new List<float1>();

        public floatList1() { }

        public int count
        {
            get { return _vals.Count; }
        }

        public void AddVal(float val)
        {
            // float1 is a struct, so the list stores a copy of item taken after val is set; that
            // copy holds both the masked text and the key.
            float1 item = new float1() { val = val };
            _vals.Add(item);
        }

        public void SetVal(float[] vals)
        {
            // The list is cleared before the loop, so a null vals throws at the foreach and leaves
            // the list empty.
            _vals.Clear();
            foreach (float val in vals)
            {
                float1 item = new float1() { val = val };
                _vals.Add(item);
            }
        }

        public float Value(int index)
        {
            // An index at or past the end returns 0. A negative index still reaches the list
            // indexer, which throws ArgumentOutOfRangeException.
            if (index >= _vals.Count) return 0;

            return _vals[index].val;
        }
    }
    #endregion
}
