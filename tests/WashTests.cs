using Example;
using UnityEngine;
using Xunit;

public class WashTests : GameTest {
	[Fact]
	public void WaterDropsSitOnTheVehicleHiddenThenShowAndShrinkAway() {
		StartGame();
		Play.Send("Main_Menu", "NavigateNextScene");
		var vehicle = Object.FindObjectOfType<CharacterManager>();
		var drops = vehicle.transform.Find("WaterDrops(Clone)");
		Assert.False(drops.gameObject.activeSelf);
		Vector3 size = drops.localScale;

		WaterDropsManager.Instance.ShowWaterDrops();
		Assert.True(drops.gameObject.activeSelf);
		vehicle.transform.position += new Vector3(0.2f, 0, 0);
		Assert.Equal(vehicle.transform.position, drops.position);

		WaterDropsManager.Instance.HideWaterDrops();
		Host.Run(0.1f);
		Assert.True(drops.gameObject.activeSelf);
		Assert.True(drops.localScale.x < size.x);
		Host.Run(2);
		Assert.False(drops.gameObject.activeSelf);

		WaterDropsManager.Instance.ShowWaterDrops();
		Assert.Equal(size, drops.localScale);
		WaterDropsManager.Instance.BruteHideWaterDrops();
		Assert.False(drops.gameObject.activeSelf);
	}
}
