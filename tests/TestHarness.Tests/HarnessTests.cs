/*
 * xUnit tests of the harness, from request XML to result logs. One helper builds a one-test
 * request whose author has type Developer. Another copies the demo assemblies and this test
 * assembly into the harness's file folder, parses the request and starts testing. It then re-roots
 * the returned folder name under the logger's result path. FailingDriver and ThrowingDriver live
 * in this assembly, so a request naming TestHarness.Tests.dll as its driver yields one failure
 * from each.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using XMLDecoder;
using Xunit;

namespace TestHarness.Tests
{
    /// <summary>
    /// Returns false so the harness has to log the test as failed.
    /// </summary>
    public class FailingDriver : ITest
    {
        public bool test() { return false; }
    }

    /// <summary>
    /// Throws so the test can check that the harness logs the exception message and a failure
    /// instead of stopping.
    /// </summary>
    public class ThrowingDriver : ITest
    {
        public bool test() { throw new InvalidOperationException("driver broke"); }
    }

    public class HarnessTests
    {
        /// <summary>
        /// Each library name becomes its own library element, and none is added when no names are
        /// given.
        /// </summary>
        static XDocument request(string author, string testName, string driver, params string[] libraries)
        {
            return new XDocument(new XElement("testRequest",
                new XElement("author", new XAttribute("type", "Developer"), author),
                new XElement("test", new XAttribute("name", testName),
                    new XElement("testDriver", driver),
                    libraries.Select(library => new XElement("library", library)))));
        }

        // Runs the request as 004's Main does and returns its result log folder.
        static string run(XDocument testrequest)
        {
            Directory.CreateDirectory(FileDirectory.absolutePath);
            // Overwrite is on, so each run replaces copies left by earlier runs; the assemblies
            // come from the test's output folder.
            foreach (string dll in new[] { "TestDriver.dll", "TestDemo.dll", "TestHarness.Tests.dll" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, dll), Path.Combine(FileDirectory.absolutePath, dll), true);
            LoadAndExecute harness = new LoadAndExecute();
            harness.ParseRequest(testrequest);
            // Only the last segment of the path returned by InitiateTesting is kept and joined to
            // Logger.logResultPath, the folder the assertions read.
            return Path.Combine(Logger.logResultPath, Path.GetFileName(harness.InitiateTesting()));
        }

        [Fact]
        public void DecodePutsAuthorOnEveryTestWithAllLibraries()
        {
            XDocument testrequest = request("Jane Doe", "First", "D1.dll", "A.dll", "B.dll");
            // The second test has no library element, so its testCode must come back empty, not
            // null.
            testrequest.Root.Add(new XElement("test", new XAttribute("name", "Second"), new XElement("testDriver", "D2.dll")));

            List<TestDetail> details = XMLdecode.decode(testrequest);

            Assert.Equal(new[] { "First", "Second" }, details.Select(d => d.testName));
            // Author and type are read once from the first author element and copied onto every
            // test.
            Assert.All(details, d => Assert.Equal(("Jane Doe", "Developer"), (d.author, d.authortype)));
            Assert.Equal(new[] { "A.dll", "B.dll" }, details[0].testCode);
            Assert.Empty(details[1].testCode);
        }

        [Fact]
        public void DemoRequestPasses()
        {
            string logs = run(request("Demo Author", "Demo Test", "TestDriver.dll", "TestDemo.dll"));

            // The log file is named after the test with the space turned into an underscore: "Demo
            // Test" gives Demo_Test.txt.
            Assert.Contains("Test Result: Passed", File.ReadAllLines(Path.Combine(logs, "Demo_Test.txt")));
        }

        [Fact]
        public void FalseOrThrowingDriverLogsFailed()
        {
            string logs = run(request("Failing Author", "Failing", "TestHarness.Tests.dll"));

            string[] lines = File.ReadAllLines(Path.Combine(logs, "Failing.txt"));
            // Two Failed lines: one from FailingDriver returning false and one from
            // ThrowingDriver, whose message is logged as well.
            Assert.Equal(2, lines.Count(line => line == "Test Result: Failed"));
            Assert.Contains("Exception: driver broke", lines);
            Assert.DoesNotContain("Test Result: Passed", lines);
        }

        [Fact]
        public void NamesOutsideTheirFoldersAreSkipped()
        {
            // A driver name starting with "../" points outside the file folder, so no result line
            // is written, though the log file is still created.
            string logs = run(request("Outside Author", "Outside", "../TestDriver.dll", "TestDemo.dll"));
            Assert.DoesNotContain(File.ReadAllLines(Path.Combine(logs, "Outside.txt")), line => line.StartsWith("Test Result"));

            // A test name with "../" must not place its log file beside the result folder.
            logs = run(request("Escaping Author", "../Escaping", "TestDriver.dll"));
            Assert.False(File.Exists(Path.Combine(logs, "../Escaping.txt")));
        }

        [Fact]
        public void RequestWithoutTestThrows()
        {
            LoadAndExecute harness = new LoadAndExecute();
            harness.ParseRequest(new XDocument(new XElement("testRequest", new XElement("author", "Jane Doe"))));

            // A request with an author but no test element throws instead of producing an empty
            // log.
            Assert.Throws<InvalidOperationException>(() => harness.InitiateTesting());
        }
    }
}
