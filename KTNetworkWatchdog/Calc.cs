namespace KTNetworkWatchdog
{
    class Calc
    {
        /// <summary>
        /// 流量显示：小于 1024 MB 显示 MB，否则换算为 GB
        /// </summary>
        /// <param name="MB">流量（MB）</param>
        public static string ComputeBytes(string MB)
        {
            double mb = double.Parse(MB);
            // double.Parse uses the current culture and throws on non-numeric input. "1536" gives
            // "1.5 GB", while "1023.6" gives "1024 MB" because rounding happens after the
            // comparison.
            if (mb < 1024)
            {
                return mb.ToString("0") + " MB";
            }
            return (mb / 1024).ToString("0.##") + " GB";
        }
    }
}
