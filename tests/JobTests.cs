using System.Linq;
using Belsatia;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Belsatia.Tests
{
    public class JobTests
    {
        [Fact]
        public void BootLogoLeadsToTitle()
        {
            using var driver = new GameDriver();
            Assert.IsType<SceneBootBack>(driver.WaitFor<SceneBootBack>());
            driver.WaitFor<SceneTitleBack>();
        }
    }
}
