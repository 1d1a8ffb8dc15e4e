/*
 * Holds the state that the parts of this partial builder share: generator settings, bus
 * configuration and matrix data, an accessor object, a virtual code target and two mode flags. The
 * constructor stores its arguments and sets defaults; m_VirtualCode and m_XCPMode are not assigned
 * here.
 */
using System;
using System.Globalization;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder
{
    using VirtualFTComCode = torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode.VirtualFTComCode;
    internal partial class VirtualFTComCodeBuilder
    {
        #region Private
        #region (c-tor Variables)
        private FTComCodeGeneratorSettings m_GeneratorSettings;
        #endregion

        private VirtualFTComCode m_VirtualCode;

        /// <summary>
        /// Static, so it is shared by every builder instance.
        /// </summary>
        private static IFormatProvider m_formatProvider;

        private bool m_PDUMode;

        private IBusCfgData m_busCfgData;

        private IKMatrixData m_kMatrixData;

        private BDASAccessors m_accessorObj;

        bool m_XCPMode;
        #endregion

        #region Constructor
        public VirtualFTComCodeBuilder(IBusCfgData busCfgData, IKMatrixData kMatrixData, FTComCodeGeneratorSettings generatorSettings, BDASAccessors accessorObj)
        {
            m_GeneratorSettings = generatorSettings;

            // Each new builder reassigns the shared provider to the en-US culture.
            m_formatProvider = CultureInfo.GetCultureInfo("en-US");
			// PDU mode starts off for each new builder.
			m_PDUMode = false;

            this.m_busCfgData = busCfgData;
            this.m_kMatrixData = kMatrixData;
            this.m_accessorObj = accessorObj;
        }
        #endregion
    }
}
