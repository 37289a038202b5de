/*
 * Holds a static table of UI strings keyed by id, each with English and Korean text, and looks
 * them up in the currently selected language. The table is filled lazily: the first read of items
 * finds it empty and runs Setdata, which calls Add for each entry. GetText returns the key itself
 * for unknown ids and fills numbered placeholders from an optional array. The selected language is
 * a static SystemLanguage set by the SelectLanguage overloads, and the index helpers convert it to
 * and from int.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanguageData1: MonoBehaviour
{
	/// <summary>
	/// Add writes here directly, and the items getter fills the table only while it is empty.
	/// Entries added before the first read of items therefore keep Setdata from ever running.
	/// </summary>
	private static Dictionary<string, Item> m_items = new Dictionary<string, Item>();
	public static Dictionary<string, Item> items{
        get{
            // On the first read the count is 0, so Setdata fills the table; later reads find it
            // non-empty and return it as is.
            if(m_items.Count<1) Setdata();
            return m_items;
        }
    }

	/// <summary>
	/// One table entry: its key and a map from language to text. Items built by Add hold exactly
	/// English and Korean.
	/// </summary>
	public class Item
	{
		public string m_key;
		public Dictionary<UnityEngine.SystemLanguage, string> m_text;

		public Item(string key, Dictionary<UnityEngine.SystemLanguage, string> text)
		{
			this.m_key = key;
			this.m_text = text;
		}
	}
	
    private static void Setdata()
    {
        // Logs the device language only; currLanguage is not set from it here.
        Debug.Log("systemLanguage = " + Application.systemLanguage);
        Add("button_confirm", "Confirm", "확인");
        Add("button_cancel", "Cancel", "취소");
        Add("button_resume", "Resume", "돌아가기");
        Add("button_quit", "Quit", "나가기");
        Add("button_yes", "Yes", "예");
        Add("button_no", "No", "아니오");
        Add("button_close", "Close", "닫기");
        Add("button_continue", "Continue", "다음");
        Add("button_exit_game1", "Exit Game", "게임종료");
        Add("label_pause", "Pause", "일시정지");
        Add("label_exit1", "Exit?", "나가시겠습니까?");
        Add("label_exit_game1", "Exit Game?", "게임을 종료하시겠습니까?");

        Add("button_play", "Play", "플레이");
        Add("button_select", "Select", "선택");
        Add("button_shop", "Shop", "상점");
        Add("button_equipment", "Equipment", "무기장착");
        Add("button_equip", "Equip", "무기장착");
        Add("button_rate", "Rate", "추천");
        Add("button_buy", "Buy", "구입");
        Add("button_ammo", "Ammo", "총알");
        Add("button_play1", "Play!", "시작!");
        Add("button_grenade", "Grenade", "수류탄");
        Add("button_share", "Share", "공유");
        Add("button_upgrade", "Upgrade", "업그레이드");
        Add("label_refill_energy", "Refill Energy", "에너지 충전");
        // GetText fills {0} from its val array, so val {"100"} turns the English text into "Pay
        // Gold 100".
        Add("button_pay_gold_0", "Pay Gold {0}", "골드 {0}");
        Add("button_watching_ad", "Watching Ads", "광고보기");
        // Keys are matched exactly, so callers must pass them spelled as written here, including
        // the butto_ and lable_ forms.
        Add("butto_get_free_cash", "GET MORE\n FREE CASH! ", "무료 캐쉬\n받으러 가기!");
        Add("butto_get_free_gold", "GET MORE\n FREE GOLDS! ", "무료 골드\n받으러 가기!");
        Add("btn_more_play", "Continue Play", "이어서 하기");
        Add("label_music_volume", "Music Volume", "음악 음량");
        Add("label_fx_volume", "FX Volume", "효과 음량");
        Add("label_sensitivity1", "Sensitivity", "조준 민감도");
        Add("label_language", "Language", "언어");

        Add("label_damage", "Damage", "위력");
        Add("label_accuracy", "Accuracy", "정확도");
        Add("label_speed1", "Speed", "발사속도");
        Add("label_recoil_control", "Recoil Control", "반동제어");
        Add("label_clip", "Clip", "탄창");
        Add("label_ammo", "Ammo", "보유총알수");
        Add("label_recruit", "Recruit", "분대원 모집");
        Add("label_skill", "Skill", "스킬");
        Add("label_mentality", "Mentality", "지력");
        Add("label_xp", "XP", "경험도");
        Add("label_basic_weapon", "Basic Weapon", "기본무기");
        Add("label_grenade", "Grenade", "수류탄");

        Add("label_armor", "Armor", "방어막");
        Add("btn_recruit", "Recruit", "모집");

        Add("label_zombie", "Zombie", "좀비");
        Add("label_difficulty", "Difficulty", "난이도");
        Add("label_mission1", "Mission", "임무");
        Add("lable_kills1", "Kills", "제거");
        Add("label_seconds1", "Seconds", "초");

        Add("label_deployment", "Deployment", "분대원 선택");
        Add("label_max_deployment", "Max Deployment", "분대원 최대 배치수");
        Add("weapons1", "Weapons", "무기");
        Add("member1", "Squads", "분대원");
        Add("items1", "Items", "아이템");
        Add("cash1", "Cash", "캐쉬");
        Add("gold1", "Gold", "골드");
        Add("player1", "Player", "플레이어");

        Add("label_insufficient_gold1", "Gold is not Sufficient.\n\nBuy more golds?", "골드가 부족합니다.\n\n구입하시겠습니까?");
        Add("label_insufficient_cash1", "Cash is not Sufficient.\n\nBuy more cash?", "캐쉬가 부족합니다.\n\n구입하시겠습니까?");

        Add("label_kills", "Kills", "사살");
        Add("label_headshots", "Headshots", "헤드샷");
        Add("label_rewards", "Rewards", "보상");
        Add("label_total_rewards", "Total Rewards", "보상합계");
        Add("label_earned_xp", "+ XP", "+ 경험치");
        Add("label_combo_reward", "Headshot Combo", "헤드샷콤보");
        // Placeholders are replaced by number, so {0} may sit at a different place in each
        // language; val {"2"} gives "X2 Reward" in English.
        Add("button_x2_reward", "X{0} Reward\n(Watching Ads)", "{0}배 보상\n(광고시청)");

        Add("label_equiped", "Equiped", "장착");
        Add("label_free", "Free", "무료");
        Add("label_daily_bouse", "Daily Bonus", "일일 보너스");
		Add("label_exceeded_ads", "Unable to watch ads.\nPlease try again in a few minutes.", "광고가 제한되어\n광고를 볼 수 없습니다.\n잠시후 다시 시도해 주세요.");
        

        // tutorial
        Add("drag_screen_to_aim", "Drag left side of the screen to aim", "화면 왼쪽 부분을 드래그해서 조준합니다");
        Add("press_botton_to_shoot", "Press button right area to shoot", "오른쪽 아래 부분을 눌러 사격합니다");
        Add("touch_to_buy_bullets", "Touch here to buy bullets", "여기를 터치해서 탄환을 구매합니다");
        Add("touch_to_switch_guns", "Touch here to switch guns", "여기를 터치해서 총을 바꿉니다");
        Add("touch_to_throw_grenede", "Touch here to throw grenede", "여기를 터치해서 수류탄을 던집니다");
        Add("switch_guns", "Switch guns", "무기를 바꿔보세요");
        Add("enter_shop", "Enter Shop", "상점에 들어가기");
        Add("select_gun", "Select Gun", "무기 선택");
        Add("buy_this_gun", "Buy this Gun", "구입하기");
        Add("recruit_to_fight_together", "Recruit squad members to fight together", "같이 싸울 분대원을 모집합니다");
        Add("select_squad_members", "Select squad members", "분대원 선택");
        Add("recruit_squad_members", "Recruit squad members", "분대원 모집");
        Add("eqiup_gun1", "Eqiup Gun", "무기를 장착합니다");
        Add("eqiup_gun", "Eqiup Gun", "무기 장착");
        Add("equip_gun_to_squads", "Equip gun to squad members", "분대원에 무기를 장착합니다");
		Add("equip_gun_to_squads1", "Equip gun to squad members.\nOther guns can also be equipped.", "분대원에 무기장착\n다른 무기도 장착할 수 있습니다");
        Add("go_to_main", "Go to Main", "메인으로 가기");
        Add("fight_zombies_for_survival", "The basic preparations to carry out the battle are complete.\nNow fight zombies for survival!", "전투를 수행하기 위한 기본적인 준비는 마쳤습니다.\n이제 생존을 위해 좀비와 싸우세요!");

        Add("label_endless_mode", "Endless Mode", "무한 모드");
        Add("button_endless_mode", "Endless\nMode", "무한 모드");
        Add("button_endless_playNew", "Play\nNew", "새로 시작");
        Add("button_endless_playSaved", "Play\nWave {0}", "Wave {0}\n시작");
        Add("label_gpgs1", "Google Play Games", "구글 플레이 게임");
        Add("label_gamecenter1", "Game Center", "애플 게임센터");
        Add("label_gamecenter2", "Game Center Sign in", "애플 게임센터 연결");
        Add("label_gpgs_sign_in_please", "Sign in to Google Play\nPlease", "구글 플레이에\n로그인 해주기 바랍니다");
        Add("label_gamecenter_sign_in_please", "Sign in to Game Center\nPlease", "게임센터에\n로그인 해주기 바랍니다"); 
        Add("label_gpgs_sign_in1", "Sign in to Google Play to rank score.\nIf you don't like it,\nyou can turn it off in options.", "점수 순위 확인을 위해\n구글플레이에 로그인합니다.\n원치 않으시면 옵션에서\n해제할 수 있습니다.");
        Add("label_gamecenter_sign_in1", "Sign in to Game Center to rank score.\nIf you don't like it,\nyou can turn it off in options.", "점수 순위 확인을 위해\n게임센터에 로그인합니다.\n원치 않으시면 옵션에서\n해제할 수 있습니다.");
        Add("button_connected", "Connected", "연결됨");
        Add("button_disconnected", "Disconnected", "연결되지 않음");
        Add("button_score_ranking", "Score Ranking", "점수 순위");
        Add("button_xp_ranking1", "XP Score\nRanking", "경험치\n점수순위");
        Add("button_ranking1", "Score\nRanking", "점수순위");
        Add("button_wave_ranking", "Wave Ranking", "Wave 순위");
        Add("label_sign_in_failed", "Sign in failed", "로그인 실패");
        Add("label_highest_wave", "Highest Wave", "최고 Wave");
        Add("label_highest_score", "Highest Score", "최고 점수");
        Add("label_score", "Score", "점수");
        Add("label_waveSaved", "Saved Highest Wave", "최고 Wave 저장됨");
        Add("label_unlock_at", "Unlock at level {0}", "레벨 {0} 에서 해제");
        Add("label_rate1_title", "Please Rate Us!", "추천해주세요!");
        Add("label_rate1_message", "If you like this game, please rate us!\nIt helps us make the game even batter!\nThank you!", "저희 게임이 마음에 드신다면 추천해주세요!\n더 나은 게임을 만드는데 큰 도움이 됩니다.\n감사합니다!");
        Add("button_privacy_policy", "Privacy Policy", "개인정보 보호정책");
        
    }

    /// <summary>
    /// Starts as the SystemLanguage whose value is 0. Because entries hold only English and Korean,
    /// GetText needs this set to one of those for any known key; any other value makes the m_text
    /// lookup throw KeyNotFoundException.
    /// </summary>
    private static SystemLanguage currLanguage;
    /// <summary>
    /// Values run from 0 to 40, as the member comments list.
    /// </summary>
    public enum _SystemLanguage1
	{
		Afrikaans,// 0,
		Arabic,// 1,
		Basque,// 2,
		Belarusian,// 3,
		Bulgarian,// 4,
		Catalan,// 5,
		Chinese,// 6,
		Czech,// 7,
		Danish,// 8,
		Dutch,// 9,
		English,// 10,
		Estonian,// 11,
		Faroese,// 12,
		Finnish,// 13,
		French,// 14,
		German,// 15,
		Greek,// 16,
		Hebrew,// 17,
		Hungarian,// 18,
		/// <summary>
		/// Shares value 18 with Hungarian, so Icelandic continues at 19 and the later members keep
		/// the listed numbering.
		/// </summary>
		Hugarian = 18,
		Icelandic,// 19,
		Indonesian,// 20,
		Italian,// 21,
		Japanese,// 22,
		Korean,// 23,
		Latvian,// 24,
		Lithuanian,// 25,
		Norwegian,// 26,
		Polish,// 27,
		Portuguese,// 28,
		Romanian,// 29,
		Russian,// 30,
		SerboCroatian,// 31,
		Slovak,// 32,
		Slovenian,// 33,
		Spanish,// 34,
		Swedish,// 35,
		Thai,// 36,
		Turkish,// 37,
		Ukrainian,// 38,
		Vietnamese,// 39,
		Unknown// 40
	} 

    /// <summary>
    /// Unknown keys come back unchanged, so a missing entry shows its key instead of failing. For
    /// known keys, each val[i] replaces every "{i}": with val {"3"}, "Unlock at level {0}" becomes
    /// "Unlock at level 3". Extra values change nothing, and placeholders without a value stay as
    /// written.
    /// </summary>
    public static string GetText(string key, string[] val = null)
    {
        // Reading items here is what triggers the first fill of the table.
        if (!items.ContainsKey(key))
        {
            return key;
        }

        string text = items[key].m_text[currLanguage];
        if (val != null)
        {
            for (int i = 0; i < val.Length; i++)
            {
                // Replacements run in index order on the text built so far, so a value that itself
                // contains "{1}" is replaced again when i reaches 1. A null element removes its
                // placeholder, because string.Replace treats a null new value as empty.
                text = text.Replace("{" + i + "}", val[i]);
            }
        }
        return text;
    }

	public static void SelectLanguage(int index)
	{
		// Any int is accepted without a range check; a value other than English or Korean leaves
		// GetText unable to find text for known keys.
		currLanguage = GetLanguageEnum(index);
	}
	
	public static void SelectLanguage(SystemLanguage language)
	{
		currLanguage = language;
	}

	public static SystemLanguage GetLanguageEnum(int index)
	{
		// A plain cast with GetLanguageIndex as its inverse, so
		// GetLanguageIndex(GetLanguageEnum(23)) is 23 again.
		return (SystemLanguage) index;
	}
	
	public static int GetLanguageIndex(SystemLanguage language)
	{
		return (int) language;
	}

	public static int GetCurrLanguageIndex()
	{
		// Gives the current choice as an int that SelectLanguage(int) turns back into the same
		// language.
		return (int) currLanguage;
	}
	
	/// <summary>
	/// Stores a key's English and Korean texts.
	/// </summary>
	public static void Add(string key, string englishText, string koreanText)
	{
		// A language not added here has no text for any key.
		Dictionary<SystemLanguage, string> data = new Dictionary<SystemLanguage, string>();
		data.Add(SystemLanguage.English, englishText);
		data.Add(SystemLanguage.Korean, koreanText);
		Item item = new Item (key, data);
		// Dictionary.Add throws ArgumentException on a key already present, so each key can be
		// added only once.
		m_items.Add(key, item);
	}
	
}
