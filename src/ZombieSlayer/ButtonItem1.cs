/*
 * Base item data: a name, two value/cost pairs and two cost kinds, each held in Secure1 wrapper
 * fields and exposed as plain properties through their val member, plus two untyped payload
 * objects that derived items fill in.
 */
using UnityEngine;
using UnityEngine.UI;
using static Secure1;

namespace ZombieSlayer{
	public class ButtonItem1 : MonoBehaviour {

		private string1 _name;
		public string m_name {
			get {
				return _name.val;
			}
			set {
				_name.val = value;
			}
		}
		private int1 _value1;
		public int m_value1{
			get{
				return _value1.val;
			}
			set{
				_value1.val=value;
			}
		}
		private int1 _cost1;
		public int m_cost1{
			get{
				return _cost1.val;
			}
			set{
				_cost1.val=value;
			}
		}
		private int1 _value2;
		public int m_value2{
			get{
				return _value2.val;
			}
			set{
				_value2.val=value;
			}
		}
		private int1 _cost2;
		public int m_cost2{
			get{
				return _cost2.val;
			}
			set{
				_cost2.val=value;
			}
		}
		private int1 _costKind1;
		public int m_costKind1{
			get{
				return _costKind1.val;
			}
			set{
				_costKind1.val=value;
			}
		}
		private int1 _costKind2;
		public int m_costKind2{
			get{
				return _costKind2.val;
			}
			set{
				_costKind2.val=value;
			}
		}
        /// <summary>
        /// Untyped payloads; GripSlideItem1 stores its first and second objects here.
        /// </summary>
        [HideInInspector]
        public object m_obj;
        [HideInInspector]
        public object m_obj2;
    }
}
