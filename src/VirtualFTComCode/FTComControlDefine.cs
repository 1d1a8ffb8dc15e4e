/*
 * A Define that also records a control-define kind given at construction; its declaration and call
 * output come unchanged from Define.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    internal class FTComControlDefine : Define
    {
        private EFTComControlDefineType m_DefineType;

        public  FTComControlDefine(string identifier, int order, EFTComControlDefineType defineType) : base(identifier, order)
        {
            m_DefineType = defineType;
        }
    }
}
