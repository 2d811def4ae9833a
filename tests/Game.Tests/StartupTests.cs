using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartupTests
    {
        [Fact]
        public void FirstRunAsksConsentAndTheNextGoesToIntro()
        {
            TestWorld.Fresh();
            TestWorld.Boot(false);
            Assert.Equal("permission", TestWorld.Scene);
            TestWorld.Do("click PremissionScript.OnClick_Check");
            TestWorld.Do("click PremissionScript.OnClick_Start");
            TestWorld.Do("wait 1");
            Assert.Equal("Intro", TestWorld.Scene);

            TestWorld.Restart();
            TestWorld.Boot(false);
            Assert.Equal("Intro", TestWorld.Scene);
        }
    }
}
