/*
 * Unit tests of the harness's parts on their own: copying named files out of the file folder, the
 * first-in-first-out order of the blocking queue, and the demo arithmetic.
 */
using System.IO;
using TestDemo;
using Xunit;

namespace TestHarness.Tests
{
    public class PartsTests
    {
        [Fact]
        public void GetFilesCopiesFromFileDirectorySkipsNamesOutsideAndThrowsOnMissingName()
        {
            Directory.CreateDirectory(FileDirectory.absolutePath);
            File.WriteAllText(Path.Combine(FileDirectory.absolutePath, "copy.txt"), "stored");
            // Written one level above the file folder to show that names climbing out of it are
            // skipped, not copied.
            File.WriteAllText(Path.Combine(FileDirectory.absolutePath, "../outside.txt"), "outside");
            // Nested one level inside a fresh temp folder, so an escaping copy would land at a
            // path the test can check.
            string destination = Directory.CreateTempSubdirectory().CreateSubdirectory("copies").FullName;

            FileDirectory.GetFiles(destination, new[] { "copy.txt", "../outside.txt" });

            Assert.Equal("stored", File.ReadAllText(Path.Combine(destination, "copy.txt")));
            Assert.False(File.Exists(Path.Combine(destination, "../outside.txt")));
            // A name inside the folder that does not exist throws, unlike an outside name, which
            // is skipped silently.
            Assert.Throws<FileNotFoundException>(() => FileDirectory.GetFiles(destination, new[] { "missing.txt" }));
        }

        [Fact]
        public void BlockingQueueGivesMessagesInOrderThenDefault()
        {
            BlockingQueue<string> queue = new BlockingQueue<string>();
            queue.enQ("1");
            queue.enQ("2");

            Assert.Equal("1", queue.deQ());
            Assert.Equal("2", queue.deQ());
            // Dequeuing from an empty queue returns the default, null for strings.
            Assert.Null(queue.deQ());
        }

        [Fact]
        public void TestCode1Computes()
        {
            TestCode1 code = new TestCode1();

            Assert.Equal(5, code.add(3, 2));
            Assert.Equal(1, code.sub(3, 2));
            Assert.Equal(6, code.multi(3, 2));
        }
    }
}
