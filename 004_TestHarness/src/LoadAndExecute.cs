using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Diagnostics;
using System.Threading;
using System.Runtime.Remoting;
using System.Reflection;
using XMLDecoder;

namespace TestHarness
{
    /// <summary>
    /// Derives from MarshalByRefObject so a host in another AppDomain can call it through a proxy
    /// instead of a copy.
    /// </summary>
    public class LoadAndExecute : MarshalByRefObject // proxy for Test Harness
    {
        struct TestData
        {
            public string Name;
            public ITest testDriver;
        }
        ILogger log; //logger
        List<TestData> testDrivers = new List<TestData>();
        List<TestDetail> _testdetails; // contain data from request
        /// <summary>
        /// Grows by one folder name in CreateDirectories, so InitiateTesting should run once per
        /// instance or the name is appended again.
        /// </summary>
        string path = "c:/temp/"; // directory of temporary execuation
        public LoadAndExecute()
        {
            Console.Write("\nCreating LoadAndExecute in AppDomain: {0}\n", AppDomain.CurrentDomain.FriendlyName);
        }
        public bool ParseRequest(XDocument testrequest) // decodes request and stores in member XMLdecoder datatype
        {
            Console.Write("\nDecoding XML request and parsing data from it in AppDomain: {0}\n", AppDomain.CurrentDomain.FriendlyName);
            _testdetails = XMLdecode.decode(testrequest);
            return true;
        }
        public string InitiateTesting()
        {
           string resultLogDirPath =  CreateDirectories(); // create both directories nmely, permenant logger and Temporary execute 
            GetRequiredFilesAndTest(resultLogDirPath); // Driver that do every tasks
            return path; // returns temporary executing directory to executing child appdomain to get dll from it.

        }
        private string CreateDirectories()
        {
          
            // Only the first request entry names the folders, so all tests in one request share
            // them. Throws if the request decoded to no entries.
            string directoryname = _testdetails.First().author + _testdetails.First().timeStamp.ToString("_dd-MM-yyyy_hh-mm-ss-ffff-tt"); // creates name of directory as ""author +timestamp"
            // Example: author "A B" with the timestamp format gives a name like
            // "A_B_05-03-2014_02-10-07-1234-PM", with no spaces, slashes or colons.
            directoryname = directoryname.Replace(" ", "_").Replace("/", "-").Replace("\\", "-").Replace(":", "-"); // replaces any invalid charater which can arise due to time stamp and author name
            path += directoryname; // create temporary directory name withen directory c:/temp
            Console.Write("\nCreating temporary Directory and permenant logger Directory having same Name:{0} in AppDomain: {1}\n", directoryname, AppDomain.CurrentDomain.FriendlyName);
            Directory.CreateDirectory(path); // creates temporary directory
            log = new Logger(); //intiates logger
            // Uses the same folder name as the temporary directory, so a run's files and logs can
            // be matched.
            string resultlogDirectorypath = Logger.logResultPath + directoryname; // make parmenent logger directory where everything is logged withen result directory
            Directory.CreateDirectory(resultlogDirectorypath); // creates test specific log directory withen result directory
            return resultlogDirectorypath; // return log directory path
        }
        private  void GetRequiredFilesAndTest(string resultlogDirectorypath)
        {
            // One logger is shared by every test, and Clear flushes it after each, so each text
            // file holds only that test's lines.
            foreach (TestDetail requestedtest in _testdetails) // each loop passes one request data to load dll and execute test drivers
            {
                Console.Write("\nCreating log file for test name: {0} into permenant log directory in AppDomain: {1}\n", requestedtest.testName.Replace(' ', '_'), AppDomain.CurrentDomain.FriendlyName);
                log.append(String.Format("Executing test \"{0}\" on DateStamp: {1}", requestedtest.testName, DateTime.Now));
                List<string> files = new List<string>(); // contain all the dlls in used in this test which is extracted from request such as test driver and test codes names
                files.Add(requestedtest.testDriver);
                log.append(String.Format("Author       : \"{0}\"", requestedtest.author));
                log.append(String.Format("AuthorType   : \"{0}\"", requestedtest.authortype));
                log.append("Test Driver and Test Code Info:");
                log.append(String.Format("Test Driver  : \"{0}\"", requestedtest.testDriver));
                string message = "Running a Test Driver " + requestedtest.testDriver + " on "; // this help in logging what test is performed

                foreach (string testcode in requestedtest.testCode) // each loops grabs Test dll names from test codes
                {
                    files.Add(testcode); // saves dll name to file container
                    log.append(String.Format("Test Code    : \"{0}\"", testcode));
                    message += " Test Code " + testcode + ", ";
                }

                Console.Write("\nCopying requested files from Main File Directory to Temoprary created directory in AppDomain: {0}\n", AppDomain.CurrentDomain.FriendlyName);
                // Files must be copied before doTest, which loads them from path.
                FileDirectory.GetFiles(path, files.ToArray<string>()); // gets dll file from main file directory to temporary directory for execution

                log.append(message);

                doTest(files); // does all the required work

                Console.Write("\nAdding log results into text log file named {0}\n", (requestedtest.testName.Replace(' ', '_') + ".txt"));
                string logFilePath = Path.Combine(resultlogDirectorypath, requestedtest.testName.Replace(' ', '_') + ".txt");
                // A test name holding ".." or a rooted path could point Path.Combine outside the
                // log folder, so the resolved path is checked first.
                if (IsInsideFolder(resultlogDirectorypath, logFilePath))
                    File.WriteAllLines(logFilePath, log.getLogsText()); // logs result to text file of test name information
                else
                    Console.Write("\nLog file \"{0}\" is outside the log directory and is not written\n", logFilePath);
                // Must follow the file write: flushing earlier would write an empty log, and
                // skipping it would carry drivers and log lines into the next test.
                Clear(files); // clears all containers for next test to execute.
            }

        }
        /// <summary>
        /// Rejects candidates that resolve outside baseFolder.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string candidate)
        {
            // The trailing separator stops a sibling such as "logs2" from passing as inside
            // "logs". Windows paths ignore case, hence OrdinalIgnoreCase.
            string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(candidate);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        void Clear(List<string> files)
        {
            Console.Write("\nClearing all containers to execute new test in AppDomain: {0}\n", AppDomain.CurrentDomain.FriendlyName);
            log.flushLogs(); // clear all log text
            testDrivers.Clear(); //clear testdriver container
            files.Clear(); // clear files container
        }

        void doTest(List<string> files) // does all the test
        {
            loadfiles(files);
            runTest();
        }
        
        /// <summary>
        /// Returns true only when the driver's test() returns true. A null driver or any exception
        /// counts as a failure.
        /// </summary>
        bool execute(ITest test)
        {
            
            
                if (test == null)
                {
                    Console.Write("\nTest driver reference is null\n");
                    return false;
                }
                try
                {
                    return test.test();
                }
                catch (ThreadAbortException ex)
                {
                    log.append(String.Format("Exception: {0}", ex.Message));
                    Console.Write("\n  Caught ThreadAbortException in AppDomain: {1} Message: {0}", ex.Message, AppDomain.CurrentDomain.FriendlyName);
                    // Without ResetAbort, the ThreadAbortException is thrown again at the end of
                    // this catch and ends the run.
                    Thread.ResetAbort();  // If we don't do this, the exception will be rethrown
                                          // at the end of the catch block.
                }
                catch (Exception ex)
                {
                    log.append(String.Format("Exception: {0}", ex.Message));
                    Console.Write("\nException caught in AppDomain: {1} domain: {0}", ex.Message, AppDomain.CurrentDomain.FriendlyName);
                }
            
            return false;
        }
        void runTest()
        {
            // With no loaded drivers nothing is logged, not even Failed, so a test whose files
            // failed to load leaves no result line.
            if (testDrivers.Count == 0) return;
             

            // The driver and every test code file are loaded, so any ITest class in a test code
            // file also runs and logs its own result.
            foreach (TestData driver in testDrivers)
            {
                
                Stopwatch timer = new Stopwatch();
                try
                {
                    Console.Write("\nRunning test  driver {0} in AppDomain: {1}", driver.Name ,AppDomain.CurrentDomain.FriendlyName);
                    timer.Reset();
                    timer.Start();
                    if (execute(driver.testDriver))
                    {
                        // Stopping here as well as in finally is harmless, since Stop on a stopped
                        // Stopwatch does nothing.
                        timer.Stop();
                        log.append("Test Result: Passed"); // test driver logs passed
                        Console.Write("\nTest Result: Passed in AppDomain: {0}\n", AppDomain.CurrentDomain.FriendlyName);
                    }
                    else
                    {
                        log.append("Test Result: Failed"); // test driver logs failed
                        Console.Write("\nTest Result: Failed in AppDomain: {0}\n", AppDomain.CurrentDomain.FriendlyName);
                    }
                }
                catch (Exception ex)
                {
                    log.append(String.Format("Exception: {0}", ex.Message));
                    Console.Write("\nException caught in AppDomain: {1} domain: {0}", ex.Message, AppDomain.CurrentDomain.FriendlyName);
                }
                finally
                {
                    timer.Stop();
                    // Logged in finally so the time appears for passed, failed and thrown runs
                    // alike.
                    log.append(String.Format("Elapsed Time to execute tests:{0}", timer.Elapsed.TotalMilliseconds)); // logs elapsed time to execute test
                }
            }
        }
        bool loadfiles(List<string> files) // driver for loading dlls running test drivers and test codes assemblies
        {
           
                Console.Write("\nLoading files from temoprary directory in AppDomain: {0}\n", AppDomain.CurrentDomain.FriendlyName);
                foreach (string file in files) // for each dll file name, it loads assembles
            {

                    // File names come from the request and may hold ".." or a rooted path, which
                    // Path.Combine would resolve outside path.
                    string filePath = Path.Combine(path, file); // absoulte path of dll file
                    Console.Write("\n  Loading: \"{0}\" in AppDomain: {1}", filePath, AppDomain.CurrentDomain.FriendlyName); // logs dll file informtion
                try
                {
                    if (!IsInsideFolder(path, filePath))
                    {
                        Console.Write("\n  Skipping \"{0}\": not inside temporary directory in AppDomain: {1}", filePath, AppDomain.CurrentDomain.FriendlyName);
                        continue;
                    }
                    // LoadFrom loads into this AppDomain, and the file stays locked until the
                    // domain unloads, so the temporary folder cannot be deleted while it lives.
                    Assembly asm = Assembly.LoadFrom(filePath); // load assembly
                    Type[] types = asm.GetExportedTypes(); // get type of every exported functions from assembly

                    foreach (Type t in types)
                    {
                        // Abstract classes and classes without a public parameterless constructor
                        // pass this test but fail in CreateInstance. The catch below then logs the
                        // exception and skips the rest of that file.
                        if (t.IsClass == true && typeof(ITest).IsAssignableFrom(t) == true) // if its class and has required implementation of ITest interface
                        {
                            ITest dllDef = (ITest)Activator.CreateInstance(t); // craetes instance
                            TestData temp;
                            temp.Name = t.Name; // store Name of test driver and test code 
                            temp.testDriver = dllDef; // store instance of Itest driver object
                            testDrivers.Add(temp); // add driver information object to container.
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.append(String.Format("Exception: {0}", ex.Message));
                    Console.Write("\nException: {0} caught in AppDomain: {1}", ex.Message, AppDomain.CurrentDomain.FriendlyName);
                }
            }
                Console.Write("\n");
            
            // The result is not used by doTest: runTest checks the count itself.
            return testDrivers.Count > 0; // return true or false if dll in container
        }

    }
}
