namespace TeltaTro.MelsaNex.Example
{
    using System;
    using TeltaTro.MelsaNex.Controllers;
    using TeltaTro.MelsaNex.MIDisplayRssFeed;

    /// <summary>
    /// A console notifications preferences controller that saves and reads a preference in the registry.
    /// </summary>
    class NotificationsPreferencesController : INotificationsPreferencesController
    {
        /// <summary>
        /// The root in the registry for the preferences.
        /// </summary>
        const string RegRoot = @"Software\TeltaTro\MIDisplayRssFeed";

        /// <summary>
        /// The root in the registry for the preferences (in 32-bit nodes under 64-bit systems).
        /// </summary>
        const string RegRoot64 = @"Software\Wow6432Node\TeltaTro\MIDisplayRssFeed";

        /// <summary>
        /// The help button: prints how to use the example.
        /// </summary>
        public void ShowHelp()
        {
            Console.WriteLine("Usage: mono Example.exe NAME [VALUE]");
            Console.WriteLine("  NAME VALUE  saves VALUE under NAME for the current user, then prints the preference");
            Console.WriteLine("  NAME        prints the user's value, else the machine-wide one, else that it is not set");
        }

        /// <summary>
        /// With no argument shows the help; with NAME VALUE saves the preference; then prints the preference NAME.
        /// </summary>
        /// <param name="args">NAME and an optional VALUE</param>
        static void Main(string[] args)
        {
            INotificationsPreferencesController controller = new NotificationsPreferencesController();
            if (args.Length == 0)
            {
                controller.ShowHelp();
                return;
            }

            if (args.Length > 1)
            {
                RegUtils.savePreference(RegRoot, args[0], args[1]);
            }

            Console.WriteLine(RegUtils.initializePreference(RegRoot, RegRoot64, args[0], args[0] + " is not set"));
        }
    }
}
