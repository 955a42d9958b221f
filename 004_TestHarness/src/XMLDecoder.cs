using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace XMLDecoder
{
    public class TestDetail // data of one test in a request
    {
        public string author;
        public string authortype;
        public DateTime timeStamp;
        public string testName;
        public string testDriver; // dll name of test driver
        public List<string> testCode; // dll names of test codes
    }

    public class XMLdecode
    {
        /// <summary>
        /// Returns one TestDetail per test element; the request's author and its type go on each.
        /// </summary>
        public static List<TestDetail> decode(XDocument testrequest)
        {
            List<TestDetail> testdetails = new List<TestDetail>();
            XElement author = testrequest.Descendants("author").First();
            DateTime timeStamp = DateTime.Now; // time of decoding
            foreach (XElement test in testrequest.Descendants("test"))
            {
                TestDetail detail = new TestDetail();
                detail.author = author.Value;
                detail.authortype = (string)author.Attribute("type");
                detail.timeStamp = timeStamp;
                detail.testName = (string)test.Attribute("name");
                detail.testDriver = test.Element("testDriver").Value;
                detail.testCode = test.Elements("library").Select(library => library.Value).ToList();
                testdetails.Add(detail);
            }
            return testdetails;
        }
    }
}
