namespace Utility
{
    public static class Text
    {
        /// <summary>
        /// 1234 gives "1.2K", 2500000 gives "2.5M"; below 1000 the plain number. The fraction is
        /// cut, not rounded.
        /// </summary>
        public static string FormatNumPowThreeOrSix(int num)
        {
            if (num >= 1000000)
            {
                return string.Format(Constant.Text.Utility_Ten_PowSix, (num / 100000) / 10f);
            }
            if (num >= 1000)
            {
                return string.Format(Constant.Text.Utility_Ten_PowThree, (num / 100) / 10f);
            }
            return num.ToString();
        }
    }
}
