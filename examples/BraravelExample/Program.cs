/*
 * Demonstration console program that calls the Braravel.File and Braravel.Web helpers in sequence
 * and prints each result. It first round-trips a dated UTF-8 text through a file in the temp
 * folder, then parses two CSV files from the program folder. After that it reads database settings
 * out of a connection string and exercises the HTTP, SOAP and lookup helpers against a server base
 * address. An optional first argument replaces the default server, and an optional second argument
 * replaces the default connection string.
 */
using System;
using System.IO;
using System.Text;
using Braravel.File;
using Braravel.Web;

namespace BraravelExample
{
    /// <summary>
    /// Calls each public job of Braravel.File and Braravel.Web once and prints the results.
    /// Usage: BraravelExample.exe [LOCAL_SERVER_URL] [CONNECTION_STRING]
    /// The files it reads (points.csv, hitarget.csv) lie beside it.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // Only the base address comes from here, and each page path used below is appended to
            // it.
            string server = args.Length > 0 ? args[0] : "http://127.0.0.1";
            string connection = args.Length > 1 ? args[1] : "Data Source=127.0.0.1;Initial Catalog=watchdog;User ID=sa;Password=secret;timeout=30";
            string dir = AppDomain.CurrentDomain.BaseDirectory;

            Console.WriteLine("== Braravel.File");
            // The file is written first so that the three reads below have something to open; the
            // date in its text makes the content differ from day to day.
            string copy = Path.Combine(Path.GetTempPath(), "braravel-example.txt");
            Console.WriteLine("writeFile: " + FileReadWirte.writeFile(Encoding.UTF8.GetBytes("示例宽带 " + DateTime.Now.ToString("yyyy-MM-dd")), copy));
            Console.WriteLine("readFilebyte: " + Encoding.UTF8.GetString(FileReadWirte.readFilebyte(copy)));
            // The returned stream is disposed by the using block after its length is printed.
            using (FileStream fs = FileReadWirte.readFilestream(copy))
                Console.WriteLine("readFilestream: " + fs.Length + " bytes");
            // Prints null when the call returns null for a file absent from the program folder,
            // and ? for any other result.
            Console.WriteLine("readFilebyte(missing file): " + (FileReadWirte.readFilebyte(Path.Combine(dir, "missing.txt")) == null ? "null" : "?"));

            using (FileStream fs = FileReadWirte.readFilestream(Path.Combine(dir, "points.csv")))
            {
                FileReadWirte.CSVRead.CSVReader csv = new FileReadWirte.CSVRead.CSVReader(fs, Encoding.UTF8);
                // GetCSVLine is called until it returns null, and each record is printed with
                // every field in brackets.
                for (string[] line = csv.GetCSVLine(); line != null; line = csv.GetCSVLine())
                    Console.WriteLine("CSVReader: [" + string.Join("] [", line) + "]");
            }
            using (FileStream fs = FileReadWirte.readFilestream(Path.Combine(dir, "hitarget.csv")))
            {
                FileReadWirte.CSVRead.GISCSVReader_HiTarget csv = new FileReadWirte.CSVRead.GISCSVReader_HiTarget(fs, Encoding.UTF8);
                for (string[] line = csv.GetCSVLine(); line != null; line = csv.GetCSVLine())
                    Console.WriteLine("GISCSVReader_HiTarget: [" + string.Join("] [", line) + "]");
            }

            Console.WriteLine("== Braravel.Web");
            // Each key is looked up separately against the same connection string.
            foreach (string key in new[] { "server", "databasename", "databaseuser", "databasepass", "port" })
                Console.WriteLine("GetDatabaseInfo.GetInfo(" + key + "): " + GetDatabaseInfo.GetInfo(connection, key));
            // The title is percent-escaped so that its non-ASCII text survives in the query
            // string.
            string page = server + "/page?charset=gb2312&title=" + Uri.EscapeDataString("流量监测");
            Console.WriteLine("GetHtmlCode: " + GetCode.GetHtmlCode(page, ""));
            Console.WriteLine("GetHttpStatueCode: " + GetCode.GetHttpStatueCode(page, "CodeNum") + " " + GetCode.GetHttpStatueCode(page, "CodeDes"));
            // The second probe targets a path on the same server for contrast with the first page.
            Console.WriteLine("isHTTPAvaliable: " + GetCode.isHTTPAvaliable(page) + ", missing page: " + GetCode.isHTTPAvaliable(server + "/missing"));
            Console.WriteLine("POSTMethodData: " + GetCode.POSTMethodData(server + "/echo", "account=13800000001&month=12"));
            string soap = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><GetPassport xmlns=\"http://public.isp.example/public\"><Account>13800000001</Account><Password>123456</Password></GetPassport></soap:Body></soap:Envelope>";
            Console.WriteLine("SoapCallWebService: " + GetCode.SoapCallWebService(server + "/public/pub.asmx", "http://public.isp.example/public/GetPassport", soap));
            Console.WriteLine("GetIPFromPage.GetPageIP: " + GetIPFromPage.GetPageIP());
            Console.WriteLine("GetAutoPostIPADD.GetIPInfoFromQQ: " + GetAutoPostIPADD.GetIPInfoFromQQ(""));
            Console.WriteLine("GetAutoPostIPADD.GetIPADD(10.248.10.21): " + GetAutoPostIPADD.GetIPADD("10.248.10.21"));
            Console.WriteLine("DomainsOperation.GetAutoPostDomainWhois: " + DomainsOperation.GetAutoPostDomainWhois("softsite.example").Replace("\n", "; "));
            Console.WriteLine("SendFetion.DoSend: " + SendFetion.DoSend("13800000001", "fetion123", "13800000002", "本月流量已用25%"));
            OpenForms.OpenURL("http://blog.author.example");
        }
    }
}
