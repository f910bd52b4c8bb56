/*
 * Checks two core rules. Mediator passes a payload only to the callbacks registered for that
 * message key, and CommandLine finds /AlwaysRun regardless of case or of other switches.
 */
using System.Collections.Generic;
using SmartAudio.Core.Utilities;
using Xunit;

namespace SmartAudio.Core.Lite.Tests
{
    public class CoreRulesTests
    {
        [Fact]
        public void MediatorReachesOnlyTheColleaguesOfThatMessage()
        {
            Mediator mediator = new Mediator();
            List<object> stateChanges = new List<object>();
            List<object> shown = new List<object>();
            // The list's Add method serves as the callback, so each notified payload is appended
            // to the list.
            mediator.Register(Mediator.Messages.WindowStateChanged, stateChanges.Add);
            mediator.Register(Mediator.Messages.WindowIsShown, shown.Add);

            // The boolean is boxed to object, which is why the expected sequence is an object
            // array.
            mediator.NotifyColleagues(Mediator.Messages.WindowIsShown, true);

            Assert.Empty(stateChanges);
            Assert.Equal(new object[] { true }, shown);
        }

        [Fact]
        public void ShouldAlwaysRunOnlyWithTheAlwaysRunSwitchInAnyCase()
        {
            // The lowercase switch still matches because the comparison ignores case, and /silent
            // has no effect on the result.
            Assert.True(new CommandLine(new[] { "/silent", "/alwaysrun" }).ShouldAlwaysRun);
            Assert.False(new CommandLine(new[] { "/silent" }).ShouldAlwaysRun);
        }
    }
}
