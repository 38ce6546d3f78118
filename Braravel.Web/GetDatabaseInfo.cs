/*
 * Pulls one field out of a connection string by matching the text between two fixed keys, chosen
 * case-insensitively by ReturnWhat ("server", "databasename", "databaseuser" or "databasepass");
 * any other selector returns "N/A".
 */
using System;

namespace Braravel.Web
{
    public class GetDatabaseInfo
    {
        /// <summary>
        /// 获取数据库连接语句，三大要素。
        /// </summary>
        /// <param name="ConnectionString">数据库连接字符串</param>
        /// <param name="ReturnWhat">服务器DataBase数据库名DatabaseUser数据库用户名DatabasePass数据库密码</param> 
        public static string GetInfo(string ConnectionString, string ReturnWhat)
        {
            string RetVal;
            // A null ReturnWhat throws NullReferenceException here, and nothing in the method
            // catches it.
            switch (ReturnWhat.ToLower().Trim())
            {

                case "server":
                    // The keys must appear in this exact order and case: for "Data
                    // Source=srv;Initial Catalog=db;User ID=sa;Password=pw;timeout=30" the four
                    // cases give srv, db, sa and pw; a missing end key makes the match "", and the
                    // method returns "".
                    RetVal = System.Text.RegularExpressions.Regex.Match(ConnectionString, "Data Source=.*;Initial Catalog=", System.Text.RegularExpressions.RegexOptions.Singleline).ToString();
                    RetVal = RetVal.Replace("Data Source=", "");
                    RetVal = RetVal.Replace(";Initial Catalog=", "");
                    break;
                case "databasename":
                    // The greedy .* runs to the last ";User ID=" in the string, not the first.
                    RetVal = System.Text.RegularExpressions.Regex.Match(ConnectionString, ";Initial Catalog=.*;User ID=", System.Text.RegularExpressions.RegexOptions.Singleline).ToString();
                    RetVal = RetVal.Replace(";Initial Catalog=", "");
                    RetVal = RetVal.Replace(";User ID=", "");
                    break;
                case "databaseuser":
                    RetVal = System.Text.RegularExpressions.Regex.Match(ConnectionString, ";User ID=.*;Password", System.Text.RegularExpressions.RegexOptions.Singleline).ToString();
                    RetVal = RetVal.Replace(";User ID=", "");
                    RetVal = RetVal.Replace(";Password", "");
                    break;
                case "databasepass":
                    RetVal = System.Text.RegularExpressions.Regex.Match(ConnectionString, ";Password=.*;timeout", System.Text.RegularExpressions.RegexOptions.Singleline).ToString();
                    RetVal = RetVal.Replace(";Password=", "");
                    RetVal = RetVal.Replace(";timeout", "");
                    break;
                default:
                    RetVal = "N/A";
                    break;
            }
            return RetVal;
        }
    }
}
