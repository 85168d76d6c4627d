using System;
using Xunit;

namespace Visualizer.Tests
{
    /// <summary>
    /// A signature slot's SpotId and an annotation author's id are the Guid of a login, stored in
    /// documents and compared later.
    /// </summary>
    public class LoginToGuidTests
    {
        [Fact]
        public void LoginToGuid_GivesEachLoginItsOwnGuidOnEveryRun()
        {
            Assert.Equal(new Guid("226efe4d-160d-b6e7-33cf-dd92bcc8050b"), Utils.LoginToGuid("ivanov"));
            Assert.NotEqual(Utils.LoginToGuid("ivanov"), Utils.LoginToGuid("petrov"));
        }
    }
}
