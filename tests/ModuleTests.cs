using Xunit;

public class ModuleTests {
	[Fact]
	public void Placeholder() {
		Assert.True(Module1.ExitRegistered == 1);
	}
}
