using Xunit;
namespace ZombieSlayer.Tests
{
	public class ScratchSvcjobs
	{
		[Fact]
		public void ScratchSvcSave()
		{
			Game.InNewProcess(data =>
			{
				Game.Start(data);
				PersistentData.tutorialStep = 100;
				PersistentData.xpScore = 4600;
				PersistentData.itemManager.equipedWeapons.Modify(0, ItemManager.ownedWeapons.GetItemByModelKey("arms@smg"));
				PersistentData.SaveBasicData();
			}, "/tmp/sjscratch/lv2");
		}
	}
}
