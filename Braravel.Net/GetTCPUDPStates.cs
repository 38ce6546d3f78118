/*
 * Reads the Windows IPv4 TCP and UDP endpoint tables through iphlpapi and turns each row into an
 * ExConnexion with process id, process name and endpoints, plus a state name for TCP.
 * GetExTcpConnexions and GetExUdpConnexions both delegate to ReadTable. ReadTable sizes a native
 * buffer with a first API call, fills it with a second and walks its fixed-width rows of 32-bit
 * values. It frees the buffer whether or not parsing succeeds. Each Get method replaces its public
 * table wholesale, so that table holds only the latest snapshot.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Runtime.InteropServices;

namespace Braravel.Net
{
    /// <summary>
    /// 一条连接记录（进程号、进程名、本地与远程端点、状态）
    /// </summary>
    public class ExConnexion
    {
        public int dwProcessId;
        public string ProcessName;
        public IPEndPoint Local;
        /// <summary>
        /// Stays null for UDP rows, which carry no remote endpoint; State is likewise left null for
        /// them.
        /// </summary>
        public IPEndPoint Remote;
        public string State;
    }

    /// <summary>
    /// 连接表
    /// </summary>
    public class ExConnexionTable
    {
        public int dwNumEntries;
        /// <summary>
        /// Starts as an empty array so a table can be iterated before any read; after ReadTable its
        /// length equals dwNumEntries.
        /// </summary>
        public ExConnexion[] table = new ExConnexion[0];
    }

    /// <summary>
    /// 通过 iphlpapi 获取 TCP/UDP 连接表（Windows_2000/XP/2003 下使用）
    /// </summary>
    public class GetTCPUDPStates
    {
        [DllImport("iphlpapi.dll", SetLastError = true)]
        static extern uint GetExtendedUdpTable(IntPtr pTable, ref int dwSize, bool bOrder, int ulAf, int TableClass, int Reserved);
        [DllImport("iphlpapi.dll", SetLastError = true)]
        static extern uint GetExtendedTcpTable(IntPtr pTable, ref int dwSize, bool bOrder, int ulAf, int TableClass, int Reserved);

        /// <summary>
        /// Indexed by the raw TCP state value of a row, so 5 yields ESTABLISHED; values past the
        /// end are shown as their number instead.
        /// </summary>
        static readonly string[] TcpStates = { "", "CLOSED", "LISTENING", "SYN_SENT", "SYN_RCVD", "ESTABLISHED", "FIN_WAIT1", "FIN_WAIT2", "CLOSE_WAIT", "CLOSING", "LAST_ACK", "TIME_WAIT", "DELETE_TCB" };

        public ExConnexionTable UdpExConnexion = new ExConnexionTable();
        public ExConnexionTable TcpExConnexion = new ExConnexionTable();

        public void GetExUdpConnexions()
        {
            //UDP_TABLE_OWNER_PID：每行 本地地址、本地端口、进程号
            UdpExConnexion = ReadTable(false, 1, 3);
        }

        public void GetExTcpConnexions()
        {
            //TCP_TABLE_OWNER_PID_ALL：每行 状态、本地地址、本地端口、远程地址、远程端口、进程号
            TcpExConnexion = ReadTable(true, 5, 6);
        }

        /// <summary>
        /// tableClass and rowInts must agree, because rowInts is the stride used to step through
        /// the buffer; a mismatch misreads every row after the first.
        /// </summary>
        ExConnexionTable ReadTable(bool tcp, int tableClass, int rowInts)
        {
            int size = 0;
            // This call passes no buffer and only learns the required size in bytes, so its return
            // code is ignored; 2 selects IPv4 (AF_INET) and true asks for sorted rows.
            if (tcp) GetExtendedTcpTable(IntPtr.Zero, ref size, true, 2, tableClass, 0);
            else GetExtendedUdpTable(IntPtr.Zero, ref size, true, 2, tableClass, 0);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                uint ret = tcp ? GetExtendedTcpTable(buffer, ref size, true, 2, tableClass, 0)
                               : GetExtendedUdpTable(buffer, ref size, true, 2, tableClass, 0);
                // Any nonzero result becomes an exception carrying the code, and the finally block
                // still frees the buffer.
                if (ret != 0)
                {
                    throw new InvalidOperationException("iphlpapi: " + ret);
                }
                ExConnexionTable result = new ExConnexionTable();
                result.dwNumEntries = Marshal.ReadInt32(buffer);
                result.table = new ExConnexion[result.dwNumEntries];
                int[] row = new int[rowInts];
                for (int i = 0; i < result.dwNumEntries; i++)
                {
                    // Rows follow the leading 4-byte row count, so TCP row 2 starts at 4 + 2*6*4 =
                    // 52 bytes.
                    Marshal.Copy(IntPtr.Add(buffer, 4 + i * rowInts * 4), row, 0, rowInts);
                    // TCP rows lead with the state, which puts the local address and port one slot
                    // to the right of the UDP layout; the process id is last in both.
                    int f = tcp ? 1 : 0;
                    ExConnexion c = new ExConnexion();
                    c.Local = new IPEndPoint((uint)row[f], Port(row[f + 1]));
                    if (tcp)
                    {
                        c.State = row[0] < TcpStates.Length ? TcpStates[row[0]] : row[0].ToString();
                        c.Remote = new IPEndPoint((uint)row[3], Port(row[4]));
                    }
                    c.dwProcessId = row[rowInts - 1];
                    // Any lookup failure, such as the process having exited since the table was
                    // read, gives N/A instead of aborting the whole table.
                    try
                    {
                        c.ProcessName = Process.GetProcessById(c.dwProcessId).ProcessName;
                    }
                    catch
                    {
                        c.ProcessName = "N/A";
                    }
                    result.table[i] = c;
                }
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// The port sits in network byte order in the low two bytes, and swapping them gives the
        /// host value, e.g. 0x5000 becomes 0x0050 = 80.
        /// </summary>
        static int Port(int networkOrder)
        {
            return ((networkOrder & 0xFF) << 8) | ((networkOrder >> 8) & 0xFF);
        }
    }
}
