using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace ImgWriter.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Calls the non-public static Main through reflection and returns its console output,
        /// trimmed so trailing newlines don't affect the comparisons.
        /// </summary>
        static string Run(params string[] args)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            Type.GetType("ImgWriter.Program, ImgWriter")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { args });
            return output.ToString().Trim();
        }

        [Fact]
        public void CopiesImageFromOffset512()
        {
            string disk = Path.GetTempFileName(), image = Path.GetTempFileName();
            File.WriteAllBytes(disk, Enumerable.Repeat((byte)7, 2048).ToArray());
            File.WriteAllBytes(image, new byte[] { 1, 2, 3 });

            Assert.Equal($"{disk} rewriting success", Run(disk, image));
            byte[] result = File.ReadAllBytes(disk);
            Assert.Equal(2048, result.Length);
            // Bytes 511 and 515 keep the fill value, so the three image bytes land exactly at
            // offset 512.
            Assert.Equal(new byte[] { 7, 1, 2, 3, 7 }, result[511..516]);
        }

        [Fact]
        public void ErrorsLeaveDiskUnchanged()
        {
            string disk = Path.GetTempFileName(), image = Path.GetTempFileName();
            byte[] before = Enumerable.Repeat((byte)7, 600).ToArray();
            File.WriteAllBytes(disk, before);
            File.WriteAllBytes(image, new byte[89]);

            Assert.Equal("File name is incorrect", Run(disk, disk + ".missing"));
            Assert.Equal(new ArgumentException().Message, Run(disk, ""));
            // 512 + 89 = 601 bytes, one past the 600-byte disk, so this write must fail.
            Assert.Equal(new IndexOutOfRangeException().Message, Run(disk, image));
            // FileShare.None keeps Main from opening the disk while this stream is open.
            using (new FileStream(disk, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.Equal("Close VM before rewriting disk", Run(disk, image));
            }
            Assert.Equal(before, File.ReadAllBytes(disk));
        }
    }
}
