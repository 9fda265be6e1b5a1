using Xunit;

public class ExampleTests : PlayerTest
{
	[Fact]
	public void AClickAtAPartsScreenPointShowsItAsTheSelection()
	{
		Open("SkeletalSystem");
		string shown = Run("click " + Example.ScreenPoint("L_humerus"), "show");
		Assert.Contains("level SkeletalSystem", shown);
		Assert.Contains("selection: \"Left humerus\" selectedTree=[L_humerus, Arm_bones*, Skeletal_system] SelectedObject=L_humerus", shown);
	}
}
