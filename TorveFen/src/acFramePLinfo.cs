/*
 * Plain result holder filled by frame matching; its fields default to false, zero or null.
 */
namespace TorveFen
{
    /// <summary>
    /// 图框识别结果：是否为标准图框、在图框列表中的序号、比例、是否旋转了90度、图框名称
    /// </summary>
    public class acFramePLinfo
    {
        public bool isFrame;
        public int Index;
        public double Scale;
        public bool Rotation;
        public string Name;
    }
}
