/*
 * Reads whole files into byte arrays or opens them as read-only streams, writes byte arrays to
 * files, and splits comma-separated text from a stream into string fields. The static helpers
 * report a missing file or any I/O exception by returning null or false rather than throwing. Each
 * nested reader wraps a stream in a StreamReader, and each GetCSVLine call returns one record. A
 * quoted field with no closing quote pulls more lines from the same reader, so one record can span
 * several physical lines. The second reader also discards the stream's first line in its
 * constructor and swallows constructor exceptions.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;

namespace Braravel.File
{
    public class FileReadWirte
    {
        /// <summary>
        /// Returns the entire file content, or null when the file is absent or when opening or
        /// reading throws.
        /// </summary>
        public static byte[] readFilebyte(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
            {
                return null;
            }

            System.IO.FileStream fstream = null;
            byte[] result;
            try
            {
                fstream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.BinaryReader br = new System.IO.BinaryReader(fstream);
                // Starts at offset 0 so that ReadBytes with the full stream length returns every
                // byte of the file.
                br.BaseStream.Seek(0, SeekOrigin.Begin);
                result = br.ReadBytes((int)br.BaseStream.Length);
                return result;
            }
            catch
            {
                return null;
            }
            finally
            {
                // Closing in finally releases the file handle on both the success and the
                // exception path; the BinaryReader is not closed on its own.
                if (fstream != null)
                    fstream.Close();
            }
        }

        /// <summary>
        /// Returns null if the file is absent or if opening throws; otherwise the caller owns the
        /// open stream and must close it.
        /// </summary>
        public static System.IO.FileStream readFilestream(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
            {
                return null;
            }

            System.IO.FileStream fstream = null;
            try
            {
                fstream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            }
            catch
            {
            }

            return fstream;
        }

        /// <summary>
        /// FileMode.Create truncates an existing file or creates a new one, so the file ends up
        /// holding exactly pReadByte. Any exception, a null array included, gives false.
        /// </summary>
        public static bool writeFile(byte[] pReadByte, string fileName)
        {

            System.IO.FileStream pStream = null;
            try
            {
                pStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
                pStream.Write(pReadByte, 0, pReadByte.Length);

            }
            catch
            {
                return false;
            }
            finally
            {
                if (pStream != null)
                    pStream.Close();
            }
            return true;
        }

        #region CSV文件
        public class CSVRead
        {

            public class CSVReader
            {

                private Stream objStream;
                private StreamReader objReader;
                /// <summary>
                /// 默认使用系统默认编码
                /// </summary>
                /// <param name="filestream"></param>
                public CSVReader(Stream filestream)
                    : this(filestream, null)
                {

                }
                /// <summary>
                /// With a null enc the reader falls back to Encoding.Default. If the stream is not
                /// readable, objReader stays null, so the stream must be readable before GetCSVLine
                /// is called.
                /// </summary>
                public CSVReader(Stream filestream, Encoding enc)
                {

                    objStream = filestream;
                    if (!filestream.CanRead)
                    {
                        return;
                    }
                    if (enc != null)
                        objReader = new StreamReader(filestream, enc);
                    else
                        objReader = new StreamReader(filestream, System.Text.Encoding.Default);
                }

                /// <summary>
                /// 得到一行数据
                /// </summary>
                /// <returns>返回字符数据，到达流末尾返回null，空行返回空数组</returns>
                public String[] GetCSVLine()
                {
                    // Get the next line
                    String data = objReader.ReadLine();
                    // Null means end of stream and an empty array means a blank line, so callers
                    // can tell the two apart.
                    if (data == null)
                        return null;
                    else if (data.Length == 0)
                        return new String[0];

                    // Split on comma
                    ArrayList ar = new ArrayList();
                    // Fields may consume further lines from objReader, so one call can advance the
                    // reader past several lines.
                    ParseCSVData(ar, data);
                    return (String[])ar.ToArray(typeof(String));
                }

                /// <summary>
                /// 遍历这一行的所有字段
                /// 解析过程中，对于读到行尾没找到终止引号时，继续读取并解析字段，直至找到终止引号为止
                /// 将单引号替换为双引号
                /// 过滤其中的转义字符
                /// </summary>
                /// <param name="result">存储该字段的数组列表</param>
                /// <param name="data">该行数据</param>
                private void ParseCSVData(ArrayList result, string data)
                {
                    // SentinelPos holds the index of the separator before the next field; starting
                    // at -1 makes the first field begin at index 0. For "a,b" the first call stops
                    // at the comma (1) and returns "a"; the second finds no comma, sets
                    // SentinelPos to 3 (the length) and returns "b", which ends the loop. The ref
                    // argument lets appended continuation lines lengthen data for the loop test.
                    int SentinelPos = -1;
                    while (SentinelPos < data.Length)
                        result.Add(ParseCSVField(ref data, ref SentinelPos));
                }

                /// <summary>
                /// 解析一个字段
                /// 解析过程中，对于读到行尾没找到终止引号时，继续读取并解析字段，直至找到终止引号为止
                /// 将单引号替换为双引号
                /// 过滤其中的转义字符
                /// </summary>
                /// <param name="data">该行数据</param>
                /// <param name="StartSeperatorPos">字段前分隔符的位置</param>
                private String ParseCSVField(ref String data, ref int StartSeperatorPos)
                {
                    // Special Case:
                    if (StartSeperatorPos == data.Length - 1)
                    {
                        // A comma as the final character means an empty last field: "a," yields
                        // "a" and then "". Moving past the end stops the loop.
                        StartSeperatorPos++;
                        return "";
                    }

                    // Current Field start point:
                    int StartPos = StartSeperatorPos + 1;

                    // A field that starts with a double quote runs to the matching unescaped
                    // closing quote, even across line breaks and commas.
                    if (data[StartPos] == '\"')
                    {
                        // Field got single quate
                        int EndSinglePos = GetSingleQuote(data, StartPos + 1);
                        // MaxLines counts the physical lines joined into data. The twentieth
                        // appended line pushes it to 21 and throws, whether or not that line
                        // closes the quote. At end of stream ReadLine returns null, so only "\n"
                        // is appended and the loop ends in this exception.
                        int MaxLines = 1;
                        while (EndSinglePos == -1)
                        {
                            // Joining with "\n" keeps the line break inside the field value.
                            data += "\n" + objReader.ReadLine();
                            EndSinglePos = GetSingleQuote(data, StartPos + 1);
                            MaxLines++;
                            if (MaxLines > 20)
                                throw new Exception("lines overflow: " + data);
                        }
                        // Skips the closing quote so that the next field starts one character
                        // later, normally just after the comma; a closing quote at the very end
                        // sets the position to the length and ends the record.
                        StartSeperatorPos = EndSinglePos + 1;
                        string result = data.Substring(StartPos + 1, EndSinglePos - StartPos - 1);
                        // Single quotes become double quotes before the doubled quotes collapse,
                        // so the inner text a""b gives a"b, and it''s also gives it"s.
                        result = result.Replace("'", "\"");
                        // Escape answer
                        return result.Replace("\"\"", "\"");
                    }
                    else
                    {
                        // Field not got single quate.
                        int EndPos = data.IndexOf(',', StartPos);
                        // Last seperator:
                        if (EndPos == -1)
                        {
                            // With no further comma, the rest of the line is the final field.
                            StartSeperatorPos = data.Length;
                            return data.Substring(StartPos);
                        }
                        // Pointing at the comma makes the next call begin at the character after
                        // it.
                        StartSeperatorPos = EndPos;
                        return data.Substring(StartPos, EndPos - StartPos);
                    }
                }

                /// <summary>
                /// Scans from SFrom for a double quote that is not immediately followed by another
                /// one; a pair "" counts as an escaped quote and both characters are skipped. For
                /// "a""b",c searched from 1, the pair at 3 and 4 is skipped and 6 is returned. It
                /// returns -1 when no closing quote exists.
                /// </summary>
                int GetSingleQuote(string data, int SFrom)
                {
                    int pos = SFrom - 1;
                    while (++pos < data.Length)
                        if (data[pos] == '"')
                        {
                            if (pos < data.Length - 1 && data[pos + 1] == '"')
                            {
                                // Double Quate,
                                pos++;
                                continue;
                            }
                            else
                                return pos;
                        }
                    return -1;
                }

            }
            /// <summary>
            /// 专门为海达文件格式写是偷懒了
            /// </summary>
            public class GISCSVReader_HiTarget
            {

                private Stream objStream;
                private StreamReader objReader;
                /// <summary>
                /// 默认使用系统默认编码
                /// </summary>
                /// <param name="filestream"></param>
                public GISCSVReader_HiTarget(Stream filestream)
                    : this(filestream, null)
                {

                }

                /// <summary>
                /// All exceptions here are swallowed, so a failed setup leaves objReader null and
                /// the first GetCSVLine then throws.
                /// </summary>
                public GISCSVReader_HiTarget(Stream filestream, Encoding enc)
                {
                    try
                    {
                        objStream = filestream;
                        if (!filestream.CanRead)
                        {
                            return;
                        }
                        if (enc != null)
                            objReader = new StreamReader(filestream, enc);
                        else
                            objReader = new StreamReader(filestream, System.Text.Encoding.Default);
                        // Reads and drops the stream's first line, so the first GetCSVLine returns
                        // the second line.
                        objReader.ReadLine();
                    }
                    catch
                    {
                    }
                }

                /// <summary>
                /// 得到一行数据
                /// </summary>
                /// <returns>返回字符数据，到达流末尾返回null，空行返回空数组</returns>
                public  String[] GetCSVLine()
                {
                    // Get the next line
                    String data = objReader.ReadLine();
                    // Same contract as CSVReader.GetCSVLine: null at end of stream, an empty array
                    // for a blank line.
                    if (data == null)
                        return null;
                    else if (data.Length == 0)
                        return new String[0];

                    // Split on comma
                    ArrayList ar = new ArrayList();
                    ParseCSVData(ar, data);
                    return (String[])ar.ToArray(typeof(String));
                }

                /// <summary>
                /// 遍历这一行的所有字段
                /// 解析过程中，对于读到行尾没找到终止引号时，继续读取并解析字段，直至找到终止引号为止
                /// 将单引号替换为双引号
                /// 过滤其中的转义字符
                /// </summary>
                /// <param name="result">存储该字段的数组列表</param>
                /// <param name="data">该行数据</param>
                private void ParseCSVData(ArrayList result, string data)
                {
                    // The index before the next field starts at -1 and advances through
                    // ParseCSVField until it reaches the line length.
                    int SentinelPos = -1;
                    while (SentinelPos < data.Length)
                        result.Add(ParseCSVField(ref data, ref SentinelPos));
                }

                /// <summary>
                /// Same parsing as CSVReader.ParseCSVField; continuation lines come from this
                /// reader's own objReader.
                /// </summary>
                private String ParseCSVField(ref String data, ref int StartSeperatorPos)
                {
                    // Special Case:
                    if (StartSeperatorPos == data.Length - 1)
                    {
                        StartSeperatorPos++;
                        return "";
                    }

                    // Current Field start point:
                    int StartPos = StartSeperatorPos + 1;

                    if (data[StartPos] == '\"')
                    {
                        // Field got single quate
                        int EndSinglePos = GetSingleQuote(data, StartPos + 1);
                        // A quoted field may span at most 20 joined lines; a further line throws.
                        int MaxLines = 1;
                        while (EndSinglePos == -1)
                        {
                            data += "\n" + objReader.ReadLine();
                            EndSinglePos = GetSingleQuote(data, StartPos + 1);
                            MaxLines++;
                            if (MaxLines > 20)
                                throw new Exception("lines overflow: " + data);
                        }
                        StartSeperatorPos = EndSinglePos + 1;
                        string result = data.Substring(StartPos + 1, EndSinglePos - StartPos - 1);
                        // Converts single quotes to double quotes before collapsing "" pairs, as
                        // in CSVReader.
                        result = result.Replace("'", "\"");
                        // Escape answer
                        return result.Replace("\"\"", "\"");
                    }
                    else
                    {
                        // Field not got single quate.
                        int EndPos = data.IndexOf(',', StartPos);
                        // Last seperator:
                        if (EndPos == -1)
                        {
                            StartSeperatorPos = data.Length;
                            return data.Substring(StartPos);
                        }
                        StartSeperatorPos = EndPos;
                        return data.Substring(StartPos, EndPos - StartPos);
                    }
                }

                /// <summary>
                /// Returns the index of the first double quote at or after SFrom that does not form
                /// a "" pair, or -1 if there is none.
                /// </summary>
                int GetSingleQuote(string data, int SFrom)
                {
                    int pos = SFrom - 1;
                    while (++pos < data.Length)
                        if (data[pos] == '"')
                        {
                            if (pos < data.Length - 1 && data[pos + 1] == '"')
                            {
                                // Double Quate,
                                pos++;
                                continue;
                            }
                            else
                                return pos;
                        }
                    return -1;
                }
            }

        }

        #endregion

    }
}
