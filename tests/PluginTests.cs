/*
 * A PluginHandler created with a null argument compiles the plugin sources it finds and routes
 * text by its first word. The echo test plugin's Name shows what it last received, and the message
 * boxes the handler opens are gathered with Ui.Dismiss to count reported failures.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LuXr.Tests
{
    public class PluginTests
    {
        private static Plugin Find(PluginHandler plug, string id)
        {
            return plug.Plugins.Single(p => p.ID == id);
        }

        [Fact]
        public void TextGoesToThePluginNamedByItsFirstWordElseToTheDefault()
        {
            // Unmatched words must reach echo; finally restores l, which the settings test expects
            // to find saved as the default.
            Setting standard = (Setting)Settings.Plugin.Controls["default"];
            standard.LoadFrom("echo");
            try
            {
                PluginHandler plug = new PluginHandler(null);
                Plugin echo = Find(plug, "echo");
                Assert.Contains(plug.Plugins, p => p.ID == "l");

                plug.Handle("echo", " hi", false);
                Assert.Equal(" hi", echo.Name);

                // No plugin is named "hello", so the default gets the word and the rest joined by
                // a space: "hello" + " " + " there" gives two spaces.
                plug.Handle("hello", " there", false);
                Assert.Equal("hello  there", echo.Name);

                // echo's Name becomes "faded" only in Fade, so empty input ends in a Fade call on
                // it.
                plug.Handle("", "", false);
                Assert.Equal("faded", echo.Name);
            }
            finally
            {
                standard.LoadFrom("l");
            }
        }

        [Fact]
        public void ACompileErrorOrAMisnamedClassIsReportedAndAssembliesAddAddsReferences()
        {
            // The source that fails to compile: its class gives no Handle override.
            File.WriteAllText("plugins/broken.cs", "namespace LuXr.Plugins.broken { public class broken : Plugin { } }");
            // XmlDocument compiles only because plugins/xml/assemblies.add lists System.Xml.dll.
            File.WriteAllText("plugins/xml.cs", "namespace LuXr.Plugins.xml { public class xml : Plugin {"
                + " public override bool Handle(string cmd, bool enter) { return new System.Xml.XmlDocument() == null; } } }");
            // The namespace and class are named other while the file is misnamed.cs.
            File.WriteAllText("plugins/misnamed.cs", "namespace LuXr.Plugins.other { public class other : Plugin {"
                + " public override bool Handle(string cmd, bool enter) { return false; } } }");
            Directory.CreateDirectory("plugins/xml");
            File.WriteAllText("plugins/xml/assemblies.add", "System.Xml.dll\n");
            try
            {
                PluginHandler plug = null;
                var reports = Ui.Dismiss(() => plug = new PluginHandler(null));

                // Exactly two reports, so xml.cs compiled and raised none.
                Assert.Equal(2, reports.Count);
                Assert.Contains(reports, r => r.Contains("broken.cs"));
                Assert.Contains(reports, r => r.Contains("misnamed.cs"));
                Assert.Contains(plug.Plugins, p => p.ID == "xml");
            }
            finally
            {
                File.Delete("plugins/broken.cs");
                File.Delete("plugins/xml.cs");
                File.Delete("plugins/misnamed.cs");
                Directory.Delete("plugins/xml", true);
            }
        }
    }
}
