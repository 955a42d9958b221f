/*
 * Implements the harness's test interface by running TestCode1's add, sub and multi on 3 and 2,
 * then printing the combined outcome and returning it.
 */
using System;
using TestHarness;

namespace TestDemo
{
    public class TestDriver : ITest // demo test driver on TestCode1
    {
        public bool test()
        {
            TestCode1 code = new TestCode1();
            bool result = code.add(3, 2) == 5 && code.sub(3, 2) == 1 && code.multi(3, 2) == 6; // checks every operation
            Console.Write("\nTestDriver checked add, sub and multi of TestCode1: {0}\n", result);
            return result;
        }
    }
}
