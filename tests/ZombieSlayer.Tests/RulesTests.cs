using UnityEngine;
using Xunit;
using ZombieSlayer;

namespace ZombieSlayer.Tests
{
	/// <summary>Rules of the game's own data classes that the jobs rest on.</summary>
	public class RulesTests
	{
		[Fact]
		public void ScrambledValuesReadBack()
		{
			Secure1.int1 i = new Secure1.int1();
			i.val = 15000;
			Secure1.string1 s = new Secure1.string1();
			s.val = "2026-12-13";
			Assert.Equal(15000, i.val);
			Assert.Equal("2026-12-13", s.val);
			Assert.Equal(0, new Secure1.int1().val);
		}

		[Fact]
		public void TextsFollowTheChosenLanguage()
		{
			LanguageData1.SelectLanguage(SystemLanguage.English);
			Assert.Equal("Shop", LanguageData1.GetText("button_shop"));
			LanguageData1.SelectLanguage(SystemLanguage.Korean);
			Assert.Equal("상점", LanguageData1.GetText("button_shop"));
			Assert.Equal("no_such_key", LanguageData1.GetText("no_such_key"));
			LanguageData1.SelectLanguage(SystemLanguage.English);
		}

		[Fact]
		public void PowerBudgetBecomesCounts()
		{
			EnemyTypes1 types = new EnemyTypes1();
			// small 0.5 less the fast share, big 0.3, fast 0.2: normalised 0.375, 0.375, 0.25 of 40
			types.SetRatio(0.5f, 0.3f, 0f, 0.2f);
			types.SetEnemysByRatio(40f);
			Assert.Equal(3, types.m_big.m_count);      // 15 / 4
			Assert.Equal(5, types.m_fast.m_count);     // 10 / 1.7
			Assert.Equal(19, types.m_small.m_count);   // the last kind takes the rest, 19.5 / 1
			Assert.True(types.remainPower < 1f);
		}

		[Fact]
		public void ExcludedKindsGiveTheirShareAway()
		{
			EnemyTypes1 types = new EnemyTypes1(true, false, false, false);
			types.SetRatio(0.5f, 0.25f, 0.25f, 0f);
			types.SetEnemysByRatio(44f);
			Assert.Equal(0, types.m_giant.m_count);
			Assert.Equal(5, types.m_big.m_count);      // 44 * 0.5 / 4
		}
	}
}
