/*
 * Fills a string queue with four items, then drains and prints them until deQ yields null.
 */
using System;

namespace TestHarness
{
    class Program
    {
        static void Main(string[] args)
        {
            try {
                BlockingQueue<string> test = new BlockingQueue<string>();
                test.enQ("1");
                test.enQ("2");
                test.enQ("3");
                test.enQ("4");

                string data;
                // The check runs after printing, so the final null prints a blank line: output is
                // 1, 2, 3, 4, then an empty line.
                do
                {
                    data = test.deQ();
                    Console.WriteLine(data);
                } while (data != null);
            }
            catch (Exception ex)
            {
                Console.Write("\nException caught ex: {0}\n", ex.Message);
            }
        }
    }
}
