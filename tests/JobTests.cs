using UnityEngine;
using Xunit;

public class JobTests : Harness
{
	[Fact]
	public void KeyboardEntrySetsTheRegister()
	{
		Run("click FreePlay", "click Key8_2", "click Key9_5");
		Assert.Equal(25, Get<MarchantCalculator>("Calculator").InputDial);
	}
}
