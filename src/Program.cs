using System;
using System.IO;
using System.Linq;

namespace ImgWriter
{
    class Program
    {
        static void Main(string[] args)
        {
            ConsoleColor originalColors = Console.ForegroundColor;

            try
            {
                if (args.Any(x => x.Length == 0)) throw new ArgumentException();

                if (!File.Exists(args[0])) throw new FileNotFoundException();
                if (!File.Exists(args[1])) throw new FileNotFoundException();

                byte[] disk = File.ReadAllBytes(args[0]);
                byte[] image = File.ReadAllBytes(args[1]);

                // Copying starts at offset 0x200 (512), so the disk's first 512 bytes stay
                // unchanged. A 1000-byte image fills disk bytes 512 to 1511.
                for (int i = 0x200; (i - 0x200) < image.Length; i++)
                {
                    disk[i] = image[i - 0x200];
                }

                Console.ForegroundColor = ConsoleColor.Green;

                // The disk file is written only after the whole copy succeeds. If the image is
                // longer than the disk minus 512 bytes, the copy throws first and the file stays
                // unchanged.
                File.WriteAllBytes(args[0], disk);

                Console.WriteLine($"{args[0]} rewriting success");
            }
            catch (FileNotFoundException)
            {
                Console.ForegroundColor = ConsoleColor.Red;

                Console.WriteLine("File name is incorrect");
            }
            catch (IOException)
            {
                Console.ForegroundColor = ConsoleColor.Red;

                Console.WriteLine("Close VM before rewriting disk");
            }
            catch (Exception e)
            {
                Console.ForegroundColor = ConsoleColor.Red;

                Console.WriteLine(e.Message);
            }
            finally
            {
                Console.ForegroundColor = originalColors;
            }
        }
    }
}
