using System;
using System.IO;
using System.Xml.Linq;

namespace TestHarness
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                
                // The relative path resolves against the current working directory, not the exe
                // folder.
                string request = "./FileDirectory/TestRequest2.xml"; // XML request file
                // The stream is closed once the request is parsed, so the request file is not held
                // open during testing.
                FileStream _request = new FileStream(request, FileMode.Open);
                LoadAndExecute testObj = new LoadAndExecute(); // loads Test object to decode, parse request for main app domain

                testObj.ParseRequest(XDocument.Load(_request)); // stores parse and decoded request
                _request.Close();

                testObj.InitiateTesting(); // sets up permenant, temporary storage of info to log and files respectivley and does all the necessary tests.

            }
            catch(Exception ex)
            {
                // Catches only setup failures; test exceptions are caught and logged inside
                // LoadAndExecute.
                Console.Write("\nException caught ex: {0}\n",ex.Message);
            }

        }
    }
}
