using System.Collections.Generic;
using Ixberex;
using Xunit;

namespace Tests
{
    public class EventSystemTests
    {
        [Fact]
        public void SendReachesEveryHandlerEvenWhenOneUnregistersOnTheWay()
        {
            TestSetup.Fresh();
            var heard = new List<string>();
            OnEvent first = null;
            first = (key, args) =>
            {
                heard.Add("first " + key + " " + args[0]);
                EventSystem.S.UnRegister(SDKEventID.OnLibraABAllFetch, first);
            };
            EventSystem.S.Register(SDKEventID.OnLibraABAllFetch, first);
            // An int key is the same key as the enum value it equals.
            EventSystem.S.Register((int)SDKEventID.OnLibraABAllFetch, (key, args) => heard.Add("second"));

            EventSystem.S.Send(SDKEventID.OnLibraABAllFetch, "x");
            EventSystem.S.Send(SDKEventID.OnLibraABAllFetch, "y");

            Assert.Equal(new[] { "first 0 x", "second", "second" }, heard);
        }
    }
}
