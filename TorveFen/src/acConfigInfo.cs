/*
 * Holds the frame name prefix and suffix, each empty until set.
 */
namespace TorveFen
{
    /// <summary>
    /// Config.ini中保存的配置信息：图框名前缀和后缀
    /// </summary>
    public class acConfigInfo
    {
        public string Frame_Prefix { get; set; } = string.Empty;
        public string Frame_Suffix { get; set; } = string.Empty;
    }
}
