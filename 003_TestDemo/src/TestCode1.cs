/*
 * Runs a console demo that calls instance add, subtract and multiply methods on 3 and 2, printing
 * 5, 1 and 6 with blank lines around each.
 */
using System;
namespace TestDemo
{
    public class TestCode1
    {
        public int add(int a, int b) { return (a + b); }//adding
        public int sub(int a, int b) { return (a - b); }//subtraction
        public int multi(int a, int b) { return (a * b); }//multiplication
        static void Main(string[] args)
        {
            try
            {

                TestCode1 cc = new TestCode1();

                int a;
                // The variable a is reused, so each Write prints the latest result.
                a = cc.add(3, 2);
                Console.Write("\n{0}\n", a);
                a = cc.sub(3, 2);
                Console.Write("\n{0}\n", a);
                a = cc.multi(3, 2);
                Console.Write("\n{0}\n", a);
            }
            catch (Exception exx)
            {
                // Only the exception's message is printed, not its stack trace.
                Console.Write("\nException caught ex: {0}\n", exx.Message);
            }
        }
    }
}
