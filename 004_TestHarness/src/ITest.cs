namespace TestHarness
{
    public interface ITest // implemented by the test drivers that users hand in
    {
        bool test();
    }
}
