/*
 * Checks the colour choices on the configuration page by running the PageHost example under mono
 * and reading the HTML it writes to standard output. A regular expression pulls the options of the
 * cmbColor select, keeping those whose value equals their text. The list must be exactly the
 * KnownColor names that are not SystemColors properties, in enum order.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Program.Tests
{
    public class PageTests
    {
        [Fact]
        public void ConfigurationPage_OffersTheNamedColoursAndNoSystemColour()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Program.sln"))) root = Path.GetDirectoryName(root);
            // Outputs whose path contains "site" are skipped; the first other PageHost.exe is run.
            string host = Directory.GetFiles(Path.Combine(root, "examples", "PageHost", "bin"), "PageHost.exe", SearchOption.AllDirectories).First(f => !f.Contains("site"));
            Process process = Process.Start(new ProcessStartInfo("mono", "\"" + host + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // All output is read before WaitForExit, so a full output pipe cannot hold the process
            // before it exits.
            string html = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            string select = Regex.Match(html, "<select name=\"cmbColor\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;
            // The backreference keeps only options whose text equals their value.
            string[] offered = Regex.Matches(select, "<option value=\"(\\w+)\">\\1</option>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Contains("Red", offered);
            Assert.Contains("Transparent", offered);
            Assert.DoesNotContain("Control", offered);
            Assert.DoesNotContain("ActiveBorder", offered);
            string[] systemColours = typeof(SystemColors).GetProperties().Select(p => p.Name).ToArray();
            // KnownColor also holds the system colours, so removing every SystemColors property
            // name leaves the named colours such as Red and Transparent, in enum order.
            Assert.Equal(Enum.GetNames(typeof(KnownColor)).Where(c => !systemColours.Contains(c)), offered);
        }
    }
}
