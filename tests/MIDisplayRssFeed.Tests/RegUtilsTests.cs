namespace TeltaTro.MelsaNex.MIDisplayRssFeed.Tests
{
    using System;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// Tests of the registry methods of <see cref="RegUtils"/>, each under a key of its own that is removed at the end.
    /// </summary>
    public class RegUtilsTests : IDisposable
    {
        /// <summary>
        /// The subpath this test works under, in HKCU and HKLM.
        /// </summary>
        private readonly string root = @"Software\MIDisplayRssFeedTests-" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Removes the test's key from both hives.
        /// </summary>
        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(root, false);
            Registry.LocalMachine.DeleteSubKeyTree(root, false);
        }

        /// <summary>
        /// A save creates the missing subpath in HKCU, and a second save overwrites the value.
        /// </summary>
        [Fact]
        public void SavePreferenceCreatesThenOverwritesInHkcu()
        {
            RegUtils.savePreference(root, "Name", "First");
            Assert.Equal("First", RegUtils.getRegistryEntryValue("HKCU", root, "Name"));

            RegUtils.savePreference(root, "Name", "Second");
            Assert.Equal("Second", RegUtils.getRegistryEntryValue("HKCU", root, "Name"));
            Assert.False(RegUtils.registryValueExists("HKLM", root, "Name"));
        }

        /// <summary>
        /// A read takes HKCU before HKLM, HKLM before the default, and the default unchanged.
        /// </summary>
        [Fact]
        public void InitializePreferenceTakesHkcuThenHklmThenTheDefault()
        {
            object defaultValue = new object();
            Assert.Same(defaultValue, RegUtils.initializePreference(root, root + "64", "Name", defaultValue));

            RegUtils.createRegistryEntry("HKLM", root, "Name", "Machine");
            Assert.Equal("Machine", RegUtils.initializePreference(root, root + "64", "Name", defaultValue));

            RegUtils.createRegistryEntry("HKCU", root, "Name", "User");
            Assert.Equal("User", RegUtils.initializePreference(root, root + "64", "Name", defaultValue));
        }

        /// <summary>
        /// A value is set only where its subpath exists, and the hive name matches in any case.
        /// </summary>
        [Fact]
        public void SetRegistryEntryValueWritesOnlyWhereTheSubpathExists()
        {
            RegUtils.setRegistryEntryValue("HKCU", root, "Name", "Value");
            Assert.False(RegUtils.registryValueExists("HKCU", root, "Name"));
            Assert.Null(RegUtils.getRegistryEntryValue("HKCU", root, "Name"));

            RegUtils.createRegistryEntry("hkcu", root, "Name", "Value");
            RegUtils.setRegistryEntryValue("Hkcu", root, "Name", "Other");
            Assert.True(RegUtils.registryValueExists("hKcu", root, "Name"));
            Assert.Equal("Other", RegUtils.getRegistryEntryValue("HKCU", root, "Name"));
        }

        /// <summary>
        /// Each primitive refuses a hive other than HKLM or HKCU, naming the hive parameter.
        /// </summary>
        [Fact]
        public void AnOtherHiveThrowsInvalidOperationException()
        {
            Action[] calls =
            {
                () => RegUtils.registryValueExists("HKCR", root, "Name"),
                () => RegUtils.createRegistryEntry("HKCR", root, "Name", "Value"),
                () => RegUtils.setRegistryEntryValue("HKCR", root, "Name", "Value"),
                () => RegUtils.getRegistryEntryValue("HKCR", root, "Name"),
            };
            foreach (Action call in calls)
            {
                InvalidOperationException e = Assert.Throws<InvalidOperationException>(call);
                Assert.Contains("hive_HKLM_or_HKCU", e.Message);
            }
        }
    }
}
