/*
 * Holds the game's shop catalog of weapon and soldier prefabs, keyed by prefab name, and builds
 * the player's item state once that catalog is set up. ProcInit, a coroutine, and _Init, which
 * runs all at once, do the same work: load each prefab from Resources, register its info component
 * in a static dictionary, and write a fixed five-row level table into each entry. They then create
 * the owned, equipped, deployed and purchased collections. Reading sellWeapons or sellSoldiers
 * copies upgrade levels from the owned collections onto the catalog entries. The two static
 * helpers build stand-alone loadouts from name arrays without touching the player's collections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZombieSlayer {
  class ItemManager : MonoBehaviour {
    /// <summary>
    /// Static, so every ItemManager instance and the sell getters share one owned-weapon,
    /// owned-soldier and purchase state, while equipedWeapons and deployedSoldiers below belong to
    /// each instance.
    /// </summary>
    public static OwnedWeapons ownedWeapons;
    public static OwnedSoldiers ownedSoldiers;
    public EquipedWeapons equipedWeapons;
    public DeployedSoldiers deployedSoldiers;
    
    public static PurchasedItems purchasedItems;
    // weapons and soldiers that can be purchased
    private static Dictionary<string, WeaponInfo> _sellWeapons = new Dictionary<string, WeaponInfo>();
    /// <summary>
    /// Each read walks every catalog entry and writes upgradeLevel onto the WeaponInfo component
    /// itself, so callers always see levels matching ownedWeapons. While ownedWeapons is still
    /// null, as during the first part of initialization, the dictionary comes back untouched.
    /// </summary>
    public static Dictionary<string, WeaponInfo> sellWeapons {
      get {
        if (ownedWeapons != null) {
          foreach (var weapon in _sellWeapons.Values) {
            OwnedWeapons.Item owned = ownedWeapons.GetItemByModelKey(weapon.name);
            // Only owned models are overwritten; a model with no owned item keeps whatever
            // upgradeLevel it already had, so levels are not reset to zero here.
            if (owned != null)
              weapon.upgradeLevel = owned.upgradeLevel;
          }
        }
        
        return _sellWeapons;
      }
    }

    private static Dictionary<string, SoldierInfo> _sellSoldiers = new Dictionary<string, SoldierInfo>();
    /// <summary>
    /// Same syncing as sellWeapons, driven by ownedSoldiers and matched on the soldier prefab name.
    /// </summary>
    public static Dictionary<string, SoldierInfo> sellSoldiers {
      get {
        if (ownedSoldiers != null) {
          foreach (var soldier in _sellSoldiers.Values) {
            OwnedSoldiers.Item owned = ownedSoldiers.GetItemByModelKey(soldier.name);
            if (owned != null)
              soldier.upgradeLevel = owned.upgradeLevel;
          }
        }
        
        return _sellSoldiers;
      }
    }

    /// <summary>
    /// One cached instance serves every yield in ProcInit; each yield pauses the coroutine at least
    /// 0.01 s of scaled time, so the setup is spread over several frames.
    /// </summary>
    private WaitForSeconds wait001 = new WaitForSeconds(0.01f);

    /// <summary>
    /// Must be started as a coroutine, since it yields between stages and logs each stage's
    /// duration through TrackTime. m_time is seeded here so the first TrackTime measures from the
    /// start.
    /// </summary>
    public IEnumerator ProcInit() {
      m_time = Time.time;
      // Each name is both the Resources path suffix and the dictionary key, so the string lookups
      // in the tables below must match these spellings exactly.
      string[] weaponNames = new string[] {"arms@smg", "arms@revolver", "arms@pistol2", "arms@pistol3", "arms@shotgun2", "arms@Vector", "arms@PDR", "arms@QK", "arms@SCrifle", "arms@shotgun1", "arms@carbine", "arms@HMG", "arms@rpg", "arms@slugger", "arms@minigun"};
      foreach (var n in weaponNames) {
        // Resources.Load gives null for a missing path, and the as cast gives null for a
        // non-GameObject, so a bad name fails with a NullReferenceException on the GetComponent
        // line.
        GameObject go = Resources.Load("Prefabs/Weapons/"+n) as GameObject;
        WeaponInfo wInfo = go.GetComponent<WeaponInfo>();
        // Dictionary.Add throws on an existing key, and these dictionaries are static, so ProcInit
        // or _Init may run only once per app domain, and never both.
        sellWeapons.Add(n, wInfo);
      }

      yield return wait001;
      // Logs the time since ProcInit started, e.g. a start at Time.time 2.00 and this call at 2.03
      // logs 0.03.
      TrackTime("ItemManager sellWeapons.Add: ");
      
      string[] soldierNames = new string[] {"Rebel1", "Soldier1_1", "Soldier2_1", "Rebel2", "Soldier1_2", "Soldier2_2"};
      foreach (var n in soldierNames) {
        GameObject go = Resources.Load("Prefabs/Soldiers/"+n) as GameObject;
        SoldierInfo sInfo = go.GetComponent<SoldierInfo>();
        sellSoldiers.Add(n, sInfo);
      }
      
      yield return wait001;
      // basic, weaponA
      WeaponInfo wi = sellWeapons["arms@smg"];
      wi.ResetLevelInfos();
      // In every weapon row here the seventh value is 700 times the sixth, e.g. 12 * 700 = 8400;
      // keep that ratio if a row is edited.
      wi.AddLevelInfo(2,2,0,3,0, 12, 8400); 
      wi.AddLevelInfo(0,3,10,0,2, 12, 8400);
      wi.AddLevelInfo(2,0,20,3,0, 20, 14000);                       
      wi.AddLevelInfo(0,3,30,0,4, 35, 24500);                       
      wi.AddLevelInfo(2,3,30,3,4, 60, 42000);
      
      // basic, weaponB
      wi = sellWeapons["arms@revolver"];
      wi.ResetLevelInfos();
      // As in most of these tables, the first two rows share the same last two values, so the
      // first step between them changes stats but not those two numbers.
      wi.AddLevelInfo(4,2,0,3,0, 10, 7000);
      wi.AddLevelInfo(4,2,0,3,0, 10, 7000); 
      wi.AddLevelInfo(7,3,0,3,0, 20, 14000);
      wi.AddLevelInfo(9,4,0,3,0, 40, 28000);
      wi.AddLevelInfo(12,4,0,3,0, 60, 42000);
                                    
      // rare, weaponA
      wi = sellWeapons["arms@pistol2"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(5,2,0,3,0, 20, 14000);
      wi.AddLevelInfo(2,2,0,3,2, 20, 14000);                       
      wi.AddLevelInfo(6,3,0,3,0, 40, 28000);
      wi.AddLevelInfo(4,3,0,3,3, 60, 42000);
      wi.AddLevelInfo(8,3,0,3,3, 100, 70000);

      // rare, weaponB
      wi = sellWeapons["arms@pistol3"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(3,2,0,3,0, 30, 21000);
      wi.AddLevelInfo(1,2,0,3,3, 30, 21000);
      wi.AddLevelInfo(5,3,0,3,0, 55, 38500);
      wi.AddLevelInfo(2,3,0,3,5, 80, 56000);
      wi.AddLevelInfo(6,3,0,3,5,130, 91000);

      // epic, weaponA
      wi = sellWeapons["arms@shotgun2"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(15,0,0,0,1, 50, 35000);
      wi.AddLevelInfo(15,0,0,0,1, 50, 35000);
      wi.AddLevelInfo(20,0,0,0,1, 80, 56000);
      wi.AddLevelInfo(25,0,0,0,1, 120, 84000);
      wi.AddLevelInfo(25,0,0,0,2, 180, 126000);
                                    
      // epic, weaponB
      wi = sellWeapons["arms@Vector"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(2,2,10,1,0, 60, 42000);
      wi.AddLevelInfo(1,2,10,1,5, 60, 42000);
      wi.AddLevelInfo(2,3,20,1,0, 100, 70000);
      wi.AddLevelInfo(1,3,30,1,8, 160, 112000);
      wi.AddLevelInfo(3,3,30,2,7, 240, 168000);

      // superb, weaponA
      wi = sellWeapons["arms@PDR"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(5,2,10,2,0,130, 91000);
      wi.AddLevelInfo(1,2,10,2,3,130, 91000);
      wi.AddLevelInfo(7,3,20,2,0,200, 140000);
      wi.AddLevelInfo(3,3,30,2,4,300, 210000);
      wi.AddLevelInfo(9,3,30,2,5,450, 315000);
                                    
      // superb, weaponB
      wi = sellWeapons["arms@QK"];
      wi.ResetLevelInfos();                              
      wi.AddLevelInfo(8,2,10,3,0,150, 105000);
      wi.AddLevelInfo(4,2,10,3,3,150, 105000);
      wi.AddLevelInfo(11,3,20,3,0,250, 175000);
      wi.AddLevelInfo(9,3,30,3,4,370, 259000);
      wi.AddLevelInfo(15,3,30,3,5,530, 371000);
            
      // ultimate, weaponA
      wi = sellWeapons["arms@SCrifle"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(8,2,10,2,0,180, 126000);
      wi.AddLevelInfo(4,2,10,2,3,180, 126000);
      wi.AddLevelInfo(11,2,20,2,0,300, 210000);
      wi.AddLevelInfo(9,2,30,2,4,480, 336000);
      wi.AddLevelInfo(15,2,30,2,5,700, 490000);
                                    
      // ultimate, weaponB
      wi = sellWeapons["arms@shotgun1"];
      wi.ResetLevelInfos();                              
      wi.AddLevelInfo(25,0,0,0,0,200, 140000);
      wi.AddLevelInfo(15,0,0,0,3,200, 140000);
      wi.AddLevelInfo(40,0,0,0,0,350, 245000);
      wi.AddLevelInfo(50,0,0,0,4,550, 385000);
      wi.AddLevelInfo(60,0,0,0,5,800, 560000);

      // carbine
      wi = sellWeapons["arms@carbine"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(8,2,10,1,0,200, 140000);
      wi.AddLevelInfo(5,2,10,1,3,200, 140000);
      wi.AddLevelInfo(12,2,20,1,0,350, 245000);
      wi.AddLevelInfo(10,2,30,1,4,550, 385000);
      wi.AddLevelInfo(15,2,30,2,5,800, 560000);
      
      // The carbine, HMG, rpg, slugger and minigun tables follow the same five-row pattern without
      // a rank comment.
      wi = sellWeapons["arms@HMG"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(20,2,10,3,0,350, 245000);
      wi.AddLevelInfo(10,2,10,3,5,350, 245000);
      wi.AddLevelInfo(30,3,20,3,0,600, 420000);
      wi.AddLevelInfo(20,4,30,3,7,950, 665000);
      wi.AddLevelInfo(40,4,30,3,8,1400, 980000);

      wi = sellWeapons["arms@rpg"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(150,0,0,0,0,700, 490000);
      wi.AddLevelInfo(150,0,0,0,0,700, 490000);
      wi.AddLevelInfo(200,0,0,0,0,1100, 770000);
      wi.AddLevelInfo(230,0,0,0,0,1900, 1330000);
      wi.AddLevelInfo(270,0,0,0,0,2700, 1890000);

      wi = sellWeapons["arms@slugger"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(40,0,0,0,0,900, 630000);
      wi.AddLevelInfo(20,0,0,0,2,900, 630000);
      wi.AddLevelInfo(50,0,0,0,0,1300, 910000);
      wi.AddLevelInfo(40,0,0,0,3,2200, 1540000);
      wi.AddLevelInfo(70,0,0,0,3,3500, 2450000);

      wi = sellWeapons["arms@minigun"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(8,2,0,3,10,1000, 700000);
      wi.AddLevelInfo(8,2,0,3,10,1000, 700000);
      wi.AddLevelInfo(10,3,0,3,20,1500, 1050000);
      wi.AddLevelInfo(14,4,0,3,30,2500, 1750000);
      wi.AddLevelInfo(20,4,0,3,40,4000, 2800000);

      yield return wait001;
      
      // basic rank
      SoldierInfo si = sellSoldiers["Rebel1"];
      si.ResetLevelInfos();
      si.AddLevelInfo(1, 4, 50,   35000);
      si.AddLevelInfo(1, 4, 50,   35000);
      si.AddLevelInfo(2, 5, 80,   56000);
      si.AddLevelInfo(2, 5, 80,   56000);
      si.AddLevelInfo(4, 6, 100,  70000);

      // rare rank
      si = sellSoldiers["Soldier1_1"];
      si.ResetLevelInfos();
      si.AddLevelInfo(3, 2, 130,   91000);
      si.AddLevelInfo(2, 3, 130,   91000);
      si.AddLevelInfo(4, 3, 200,  140000);
      si.AddLevelInfo(3, 4, 200,  140000);
      si.AddLevelInfo(5, 5, 300,  210000);

      // epic rank
      si = sellSoldiers["Soldier2_1"];
      si.ResetLevelInfos();
      si.AddLevelInfo(4, 2, 250,  175000);
      si.AddLevelInfo(4, 2, 250,  175000);
      si.AddLevelInfo(5, 3, 400,  280000);
      si.AddLevelInfo(5, 3, 400,  280000);
      si.AddLevelInfo(7, 5, 500,  350000);

      // superb rank
      si = sellSoldiers["Rebel2"];
      si.ResetLevelInfos();
      si.AddLevelInfo(2, 4, 500,  350000);
      si.AddLevelInfo(4, 2, 500,  350000);
      si.AddLevelInfo(3, 5, 700,  490000);
      si.AddLevelInfo(5, 3, 700,  490000);
      si.AddLevelInfo(6, 6, 900,  630000);

      // ultimate rank
      si = sellSoldiers["Soldier1_2"];
      si.ResetLevelInfos();
      si.AddLevelInfo(0, 5, 1000, 700000);
      si.AddLevelInfo(0, 5, 1000, 700000);
      si.AddLevelInfo(0, 6, 1500, 1050000);
      si.AddLevelInfo(0, 6, 1500, 1050000);
      si.AddLevelInfo(0, 8, 2000, 1400000);
     
      yield return wait001;
      // Measures only the table stage, since TrackTime rolls m_time forward on each call.
      TrackTime("ItemManager AddLevelInfo: ");
      // Once ownedWeapons is non-null, every later read of sellWeapons syncs upgrade levels from
      // it.
      ownedWeapons = new OwnedWeapons(true);
      yield return wait001;
      TrackTime("ItemManager ownedWeapons: ");
      // The player collections are created one per stage, each followed by a yield and a timing
      // log, in the same order _Init uses.
      equipedWeapons = new EquipedWeapons(true);
      yield return wait001;
      TrackTime("ItemManager equipedWeapons: ");
      // From here on reads of sellSoldiers sync levels from ownedSoldiers.
      ownedSoldiers = new OwnedSoldiers(true);
      yield return wait001;
      TrackTime("ItemManager ownedSoldiers: ");
      deployedSoldiers = new DeployedSoldiers();
      yield return wait001;
      TrackTime("ItemManager deployedSoldiers: ");
      purchasedItems = new PurchasedItems();
      yield return wait001;
      TrackTime("ItemManager purchasedItems: ");
    }

    /// <summary>
    /// Time.time at the previous TrackTime call, or at ProcInit start before the first one.
    /// </summary>
    private float m_time;
    private float m_preTime = 0f;
    /// <summary>
    /// Time.time is the time at the frame's start, so each logged value spans the yields between
    /// two calls rather than the CPU time of the code alone.
    /// </summary>
    private void TrackTime(string text) {
      m_preTime = m_time;
      m_time = Time.time;
      Debug.Log(text + (m_time-m_preTime));
    }

    /// <summary>
    /// Does the same work as ProcInit in one frame, with no yields or timing. Its name lists and
    /// tables duplicate those in ProcInit, so a change to one must be copied to the other.
    /// </summary>
    public void _Init() {
      // weapons that can be purchased
      string[] weaponNames = new string[] {"arms@smg", "arms@revolver", "arms@pistol2", "arms@pistol3", "arms@shotgun2", "arms@Vector", "arms@PDR", "arms@QK", "arms@SCrifle", "arms@shotgun1", "arms@carbine", "arms@HMG", "arms@rpg", "arms@slugger", "arms@minigun"};
      foreach (var n in weaponNames) {
        GameObject go = Resources.Load("Prefabs/Weapons/"+n) as GameObject;
        WeaponInfo wInfo = go.GetComponent<WeaponInfo>();
        // Same rule as in ProcInit: a second run over the static dictionaries throws on the first
        // duplicate key.
        sellWeapons.Add(n, wInfo);
      }

      string[] soldierNames = new string[] {"Rebel1", "Soldier1_1", "Soldier2_1", "Rebel2", "Soldier1_2", "Soldier2_2"};
      foreach (var n in soldierNames) {
        GameObject go = Resources.Load("Prefabs/Soldiers/"+n) as GameObject;
        SoldierInfo sInfo = go.GetComponent<SoldierInfo>();
        sellSoldiers.Add(n, sInfo);
      }
      
      // basic, weaponA
      WeaponInfo wi = sellWeapons["arms@smg"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(2,2,0,3,0, 12, 8400); 
      wi.AddLevelInfo(0,3,10,0,2, 12, 8400);
      wi.AddLevelInfo(2,0,20,3,0, 20, 14000);                       
      wi.AddLevelInfo(0,3,30,0,4, 35, 24500);                       
      wi.AddLevelInfo(2,3,30,3,4, 60, 42000);
      
      // basic, weaponB
      wi = sellWeapons["arms@revolver"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(4,2,0,3,0, 10, 7000);
      wi.AddLevelInfo(4,2,0,3,0, 10, 7000); 
      wi.AddLevelInfo(7,3,0,3,0, 20, 14000);
      wi.AddLevelInfo(9,4,0,3,0, 40, 28000);
      wi.AddLevelInfo(12,4,0,3,0, 60, 42000);
                                    
      // rare, weaponA
      wi = sellWeapons["arms@pistol2"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(5,2,0,3,0, 20, 14000);
      wi.AddLevelInfo(2,2,0,3,2, 20, 14000);                       
      wi.AddLevelInfo(6,3,0,3,0, 40, 28000);
      wi.AddLevelInfo(4,3,0,3,3, 60, 42000);
      wi.AddLevelInfo(8,3,0,3,3, 100, 70000);

      // rare, weaponB
      wi = sellWeapons["arms@pistol3"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(3,2,0,3,0, 30, 21000);
      wi.AddLevelInfo(1,2,0,3,3, 30, 21000);
      wi.AddLevelInfo(5,3,0,3,0, 55, 38500);
      wi.AddLevelInfo(2,3,0,3,5, 80, 56000);
      wi.AddLevelInfo(6,3,0,3,5,130, 91000);

      // epic, weaponA
      wi = sellWeapons["arms@shotgun2"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(15,0,0,0,1, 50, 35000);
      wi.AddLevelInfo(15,0,0,0,1, 50, 35000);
      wi.AddLevelInfo(20,0,0,0,1, 80, 56000);
      wi.AddLevelInfo(25,0,0,0,1, 120, 84000);
      wi.AddLevelInfo(25,0,0,0,2, 180, 126000);
                                    
      // epic, weaponB
      wi = sellWeapons["arms@Vector"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(2,2,10,1,0, 60, 42000);
      wi.AddLevelInfo(1,2,10,1,5, 60, 42000);
      wi.AddLevelInfo(2,3,20,1,0, 100, 70000);
      wi.AddLevelInfo(1,3,30,1,8, 160, 112000);
      wi.AddLevelInfo(3,3,30,2,7, 240, 168000);

      // superb, weaponA
      wi = sellWeapons["arms@PDR"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(5,2,10,2,0,130, 91000);
      wi.AddLevelInfo(1,2,10,2,3,130, 91000);
      wi.AddLevelInfo(7,3,20,2,0,200, 140000);
      wi.AddLevelInfo(3,3,30,2,4,300, 210000);
      wi.AddLevelInfo(9,3,30,2,5,450, 315000);
                                    
      // superb, weaponB
      wi = sellWeapons["arms@QK"];
      wi.ResetLevelInfos();                              
      wi.AddLevelInfo(8,2,10,3,0,150, 105000);
      wi.AddLevelInfo(4,2,10,3,3,150, 105000);
      wi.AddLevelInfo(11,3,20,3,0,250, 175000);
      wi.AddLevelInfo(9,3,30,3,4,370, 259000);
      wi.AddLevelInfo(15,3,30,3,5,530, 371000);
            
      // ultimate, weaponA
      wi = sellWeapons["arms@SCrifle"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(8,2,10,2,0,180, 126000);
      wi.AddLevelInfo(4,2,10,2,3,180, 126000);
      wi.AddLevelInfo(11,2,20,2,0,300, 210000);
      wi.AddLevelInfo(9,2,30,2,4,480, 336000);
      wi.AddLevelInfo(15,2,30,2,5,700, 490000);
                                    
      // ultimate, weaponB
      wi = sellWeapons["arms@shotgun1"];
      wi.ResetLevelInfos();                              
      wi.AddLevelInfo(25,0,0,0,0,200, 140000);
      wi.AddLevelInfo(15,0,0,0,3,200, 140000);
      wi.AddLevelInfo(40,0,0,0,0,350, 245000);
      wi.AddLevelInfo(50,0,0,0,4,550, 385000);
      wi.AddLevelInfo(60,0,0,0,5,800, 560000);

      // carbine
      wi = sellWeapons["arms@carbine"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(8,2,10,1,0,200, 140000);
      wi.AddLevelInfo(5,2,10,1,3,200, 140000);
      wi.AddLevelInfo(12,2,20,1,0,350, 245000);
      wi.AddLevelInfo(10,2,30,1,4,550, 385000);
      wi.AddLevelInfo(15,2,30,2,5,800, 560000);
      
      wi = sellWeapons["arms@HMG"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(20,2,10,3,0,350, 245000);
      wi.AddLevelInfo(10,2,10,3,5,350, 245000);
      wi.AddLevelInfo(30,3,20,3,0,600, 420000);
      wi.AddLevelInfo(20,4,30,3,7,950, 665000);
      wi.AddLevelInfo(40,4,30,3,8,1400, 980000);

      wi = sellWeapons["arms@rpg"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(150,0,0,0,0,700, 490000);
      wi.AddLevelInfo(150,0,0,0,0,700, 490000);
      wi.AddLevelInfo(200,0,0,0,0,1100, 770000);
      wi.AddLevelInfo(230,0,0,0,0,1900, 1330000);
      wi.AddLevelInfo(270,0,0,0,0,2700, 1890000);

      wi = sellWeapons["arms@slugger"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(40,0,0,0,0,900, 630000);
      wi.AddLevelInfo(20,0,0,0,2,900, 630000);
      wi.AddLevelInfo(50,0,0,0,0,1300, 910000);
      wi.AddLevelInfo(40,0,0,0,3,2200, 1540000);
      wi.AddLevelInfo(70,0,0,0,3,3500, 2450000);

      wi = sellWeapons["arms@minigun"];
      wi.ResetLevelInfos();
      wi.AddLevelInfo(8,2,0,3,10,1000, 700000);
      wi.AddLevelInfo(8,2,0,3,10,1000, 700000);
      wi.AddLevelInfo(10,3,0,3,20,1500, 1050000);
      wi.AddLevelInfo(14,4,0,3,30,2500, 1750000);
      wi.AddLevelInfo(20,4,0,3,40,4000, 2800000);

      // basic rank
      SoldierInfo si = sellSoldiers["Rebel1"];
      si.ResetLevelInfos();
      si.AddLevelInfo(1, 4, 50,   35000);
      si.AddLevelInfo(1, 4, 50,   35000);
      si.AddLevelInfo(2, 5, 80,   56000);
      si.AddLevelInfo(2, 5, 80,   56000);
      si.AddLevelInfo(4, 6, 100,  70000);

      // rare rank
      si = sellSoldiers["Soldier1_1"];
      si.ResetLevelInfos();
      si.AddLevelInfo(3, 2, 130,   91000);
      si.AddLevelInfo(2, 3, 130,   91000);
      si.AddLevelInfo(4, 3, 200,  140000);
      si.AddLevelInfo(3, 4, 200,  140000);
      si.AddLevelInfo(5, 5, 300,  210000);

      // epic rank
      si = sellSoldiers["Soldier2_1"];
      si.ResetLevelInfos();
      si.AddLevelInfo(4, 2, 250,  175000);
      si.AddLevelInfo(4, 2, 250,  175000);
      si.AddLevelInfo(5, 3, 400,  280000);
      si.AddLevelInfo(5, 3, 400,  280000);
      si.AddLevelInfo(7, 5, 500,  350000);

      // superb rank
      si = sellSoldiers["Rebel2"];
      si.ResetLevelInfos();
      si.AddLevelInfo(2, 4, 500,  350000);
      si.AddLevelInfo(4, 2, 500,  350000);
      si.AddLevelInfo(3, 5, 700,  490000);
      si.AddLevelInfo(5, 3, 700,  490000);
      si.AddLevelInfo(6, 6, 900,  630000);

      // ultimate rank
      si = sellSoldiers["Soldier1_2"];
      si.ResetLevelInfos();
      si.AddLevelInfo(0, 5, 1000, 700000);
      si.AddLevelInfo(0, 5, 1000, 700000);
      si.AddLevelInfo(0, 6, 1500, 1050000);
      si.AddLevelInfo(0, 6, 1500, 1050000);
      si.AddLevelInfo(0, 8, 2000, 1400000);
      
      // The player collections are created only after the catalog tables are written, and the sell
      // getters begin syncing levels once these assignments have run.
      ownedWeapons = new OwnedWeapons(true);
      equipedWeapons = new EquipedWeapons(true);
      ownedSoldiers = new OwnedSoldiers(true);
      deployedSoldiers = new DeployedSoldiers();
      purchasedItems = new PurchasedItems();
    }

    /// <summary>
    /// Builds a separate equipped set of up to two slots from parallel arrays. The items get uids 1
    /// and 2 and are not added to the player's ownedWeapons.
    /// </summary>
    public static EquipedWeapons GetExtraEquipedWeapons(string[] weaponNames, int[] ammos) {
      OwnedWeapons ownedW = new OwnedWeapons(false);
      EquipedWeapons equiped = new EquipedWeapons(false);

      // Only slots 0 and 1 are filled; names past index 1 are ignored.
      for (int i=0; i<2; i++) {
        // A one-element weaponNames fills slot 0 only and leaves slot 1 as the EquipedWeapons
        // constructor left it.
        if (i > weaponNames.Length-1)
          continue;
        string name = weaponNames[i];
        // ammos must have at least as many entries as the slots used, or this throws
        // IndexOutOfRangeException.
        int ammo = ammos[i];
        int uid = i + 1;
        OwnedWeapons.Item ownedItem = new OwnedWeapons.Item(uid, name, ammo, 0);
        EquipedWeapons.Item eItem = new EquipedWeapons.Item(i, ownedItem);
        // Writes by index, so equiped.list must already hold at least two positions.
        equiped.list[i] = eItem;
      }

      // Example: names {"arms@smg"}, ammos {30} returns slot 0 holding uid 1 "arms@smg" with 30 as
      // its third value.
      return equiped;
    }

    /// <summary>
    /// Builds a separate owned-soldier set in which soldier i is paired with weaponNames[i]. Uids
    /// are local to the result, starting at 1, and neither the player's ownedWeapons nor
    /// ownedSoldiers changes.
    /// </summary>
    public static OwnedSoldiers GetExtraOwnedSoldiers(string[] soldierNames, string[] weaponNames) {
      OwnedWeapons ownedW = new OwnedWeapons(false);
      // A temporary weapon collection keyed by uid i + 1, so each weapon's key equals the uid of
      // the soldier at the same index.
      for (int i=0; i<weaponNames.Length; i++) {
        int uid = i + 1;
        string name = weaponNames[i];
        // An empty entry makes no weapon, which leaves the soldier at that index unarmed.
        if (name == string.Empty)
          continue;
        // Each weapon is given 10000 as its third constructor value, which is passed as ammo in
        // GetExtraEquipedWeapons.
        OwnedWeapons.Item ownedItem = new OwnedWeapons.Item(uid, name, 10000, 0);
        ownedW.list.Add(uid, ownedItem);
      }

      OwnedSoldiers ret = new OwnedSoldiers(false);
      for (int i=0; i<soldierNames.Length; i++) {
        string name = soldierNames[i];
        // Requires the catalog to be set up first; an unregistered name throws
        // KeyNotFoundException. Reading sellSoldiers here also runs its level sync.
        SoldierInfo sInfo = ItemManager.sellSoldiers[name];
        int uid = i + 1;
        OwnedWeapons.Item soldierWeapon = null;
        // Example: soldiers {"Rebel1","Rebel2"} with weapons {"arms@smg",""} gives Rebel1 the smg
        // (uid 1) and Rebel2 a null weapon. A weaponNames shorter than soldierNames also leaves
        // the extra soldiers unarmed.
        if (ownedW.list.ContainsKey(uid))
          soldierWeapon = ownedW.list[uid];
        OwnedSoldiers.Item content = new OwnedSoldiers.Item(uid, name, sInfo.m_label, 0, 0, soldierWeapon);
        // Every soldier returned is marked selected.
        content.selected = true;
        ret.list.Add(uid, content);
      }

      return ret;
    }
  } // ItemManager
} // ZombieSlayer
