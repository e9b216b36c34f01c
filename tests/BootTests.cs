using Galnetix;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootUnderTheEngineEndsDone()
    {
        Engine.Boot("TencentLoginScene", typeof(Bootstrap).Assembly);
        for (int frame = 0; frame < 300 && !Bootstrap.IsBootDone.Value; frame++) Engine.Frame(1f / 60f);

        Assert.Null(Bootstrap.ErrorOnBootup);
        Assert.True(Bootstrap.IsBootDone.Value);
    }
}
