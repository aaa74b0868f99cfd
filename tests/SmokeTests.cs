using Xunit;

public class SmokeTests
{
    [Fact]
    public void BuildRuns() { Assert.True(true); }
}
