/*
 * Declares PurchaseUI, a MonoBehaviour with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer
{
    public class PurchaseUI : MonoBehaviour
    {
       
    }
}
