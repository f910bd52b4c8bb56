/*
 * Checks how ApplicationController reads a config file. The first test writes its own XML to a
 * temporary file and checks that root attributes become the controller's properties and
 * Configuration flags, including the two static ones. It also checks that nested Feature elements
 * become a tree of AudioClient objects. The second test reads the SmartAudio3.xml shipped beside
 * the test assembly.
 */
using System;
using System.IO;
using SmartAudio.Core;
using SmartAudio.Core.Client;
using Xunit;

namespace SmartAudio.Core.Lite.Tests
{
    public class ApplicationControllerTests
    {
        [Fact]
        public void ReadsWindowSettingsFlagsAndFeatureTree()
        {
            string path = Path.GetTempFileName();
            // MainContainer holds Speakers, which has one child Levels, and then Microphone. Only
            // Speakers sets Handler and Message.
            File.WriteAllText(path,
                "<SmartAudio ApplicationName='Audio' ApplicationWindowStyle='Rounded' DefaultWindowWidth='800.5' DefaultWindowHeight='600'"
                + " CornerRadiusX='8' CornerRadiusY='9' IsUSBCDemo='true' IsTorritixDemo='false' IsHP2016Gui='true' IsHPCMIT2017Gui='false'>"
                + "<Feature UniqueID='MainContainer' HeaderText='Panel'>"
                + "<Feature UniqueID='Speakers' IsRootItem='true' Handler='Default' Message='Hello'>"
                + "<Feature UniqueID='Levels' IsChild='true' /></Feature>"
                + "<Feature UniqueID='Microphone' IsRootItem='true' /></Feature></SmartAudio>");

            ApplicationController controller = new ApplicationController(path);

            Assert.Equal("Audio", controller.ApplicationName);
            Assert.Equal(SmartAudioWindowStyle.Rounded, controller.ApplicationWindowStyle);
            // The half value shows the width is read as a double, not truncated to an integer.
            Assert.Equal(800.5, controller.DefaultWindowWidth);
            Assert.Equal(600, controller.DefaultWindowHeight);
            Assert.Equal(8, controller.CornerRadiusX);
            Assert.Equal(9, controller.CornerRadiusY);
            Assert.True(controller.Configuration.IsUSBCDemo);
            Assert.False(controller.Configuration.IsTorritixDemo);
            // These two flags are static, so the value read here stays set on the class for every
            // later reader in the same process.
            Assert.True(SmartAudioConfiguration.IsHP2016Gui);
            Assert.False(SmartAudioConfiguration.IsHPCMIT2017Gui);

            AudioClient root = controller.FeatureEnumerator;
            Assert.Equal("MainContainer", root.UniqueID);
            Assert.Equal("Panel", root.HeaderText);
            // Children are expected in document order, and the nested Levels is not listed at this
            // level.
            Assert.Equal(new[] { "Speakers", "Microphone" }, root.ChildItemObjects.ConvertAll(f => f.UniqueID));
            // IsType requires exactly DefaultClient, so the Speakers element, which carries
            // Handler and Message, must be built as that subclass.
            DefaultClient speakers = Assert.IsType<DefaultClient>(root.ChildItemObjects[0]);
            Assert.True(speakers.IsRootItem);
            Assert.False(speakers.IsChild);
            Assert.Equal("Default", speakers.Handler);
            Assert.Equal("Hello", speakers.Message);
            // Levels must be the only child of Speakers. Its missing IsRootItem and Handler
            // attributes are expected to give false and null.
            AudioClient levels = Assert.Single(speakers.ChildItemObjects);
            Assert.True(levels.IsChild);
            Assert.False(levels.IsRootItem);
            Assert.Null(levels.Handler);
        }

        [Fact]
        public void ShippedConfigHoldsMainContainerWithItsFeatures()
        {
            // The file is looked up in the test run's base directory, so it has to be copied to
            // the build output.
            ApplicationController controller = new ApplicationController(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmartAudio3.xml"));

            AudioClient root = controller.FeatureEnumerator;
            Assert.Equal("MainContainer", root.UniqueID);
            Assert.Equal(new[] { "Speakers", "Microphone", "Headphones" }, root.ChildItemObjects.ConvertAll(f => f.UniqueID));
            // The cast to DefaultClient throws for any other type, which fails the test just as a
            // false condition would.
            Assert.All(root.ChildItemObjects, f => Assert.True(f.IsRootItem && f.Handler == "Default" && ((DefaultClient)f).Message != null));
            AudioClient nested = Assert.Single(root.ChildItemObjects[0].ChildItemObjects);
            Assert.Equal("SpeakerLevels", nested.UniqueID);
            Assert.True(nested.IsChild);
            Assert.False(controller.Configuration.IsUSBCDemo);
        }
    }
}
