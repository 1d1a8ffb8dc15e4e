/*
 * Configures and runs the FlexRay communication code generator. The constructor fills the settings
 * with an id, a version and an output path. GenerateCode first builds an intermediate virtual code
 * model, then hands that model to a builder that produces the real code. The virtual builder has
 * to run first because its result is a constructor argument of the real builder. Both builders
 * share one accessor object over the bus configuration and matrix data.
 */
using torneTec.FlexRayMM.AbstractGenerator;
using torneTec.FlexRayMM.MessageManager.Interfaces;
using torneTec.FlexRayMM.MessageManager.Interfaces.Events;
using torneTec.FlexRayMM.MessageManager.Interfaces.Presentation;
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using System.IO;  
using System;


namespace torneTec.FlexRayMM.FTComCodeGenerator
{
    public class FTComCodeGenerator : Generator
    {
        public FTComCodeGenerator(SendMessage sendMessage)
            : base(sendMessage)
        {
            m_GeneratorSettings = new FTComCodeGeneratorSettings(sendMessage);
            m_GeneratorSettings.GetParameter("Id").Value = "ComCodeGenerator";
            m_GeneratorSettings.GetParameter("Version").Value = "1.0";
            // Path.DirectorySeparatorChar makes this "./flexraycom" on Unix-like systems and
            // ".\flexraycom" on Windows.
            m_GeneratorSettings.GetParameter("RelativePath").Value = "." + Path.DirectorySeparatorChar + "flexraycom";
        }

        public override void GenerateCode(torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IKMatrixData kMatrixData, torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgData busCfgData)
        {
            base.GenerateCode(kMatrixData, busCfgData);

            //build up the accessor object
            BDASAccessors accessorObj = new BDASAccessors(busCfgData, kMatrixData);
            
            // The controller membership map is computed from busCfgData and stored in the static
            // GlobalParameters before either builder is created.
            GlobalParameters.ControllerMembershipDictionary = GlobalParameters.GetControllerMembershipDictionary(busCfgData);
            base.GenerateCode(kMatrixData, busCfgData);
            VirtualFTComCode.VirtualFTComCode virtualFTComCode;
            RealFTComCodeBuilder realFTComCodeBuilder;

            // The cast succeeds because both the constructor and ClearDataStructure assign an
            // FTComCodeGeneratorSettings instance to m_GeneratorSettings.
            VirtualFTComCodeBuilder virtualFTComCodeBuilder = new VirtualFTComCodeBuilder(busCfgData, kMatrixData, (FTComCodeGeneratorSettings)m_GeneratorSettings, accessorObj);
            virtualFTComCode = virtualFTComCodeBuilder.BuildVirtualFTComCode();

            // The virtual code built just above is passed in here, together with the same settings
            // and accessor object, so both stages work from one view of the data.
            realFTComCodeBuilder = new RealFTComCodeBuilder(busCfgData, kMatrixData, (FTComCodeGeneratorSettings)m_GeneratorSettings, virtualFTComCode, m_CodeFileCreator, m_SendMessage, accessorObj);

            realFTComCodeBuilder.GenerateCode();
        }

        /// <summary>
        /// Clears all intermediate results of the code generator.
        /// </summary>
        public override void ClearDataStructure()
        {
            // Repeats the constructor's settings, so a cleared generator starts with the same id,
            // version and relative path; change both places together.
            m_GeneratorSettings = new FTComCodeGeneratorSettings(m_SendMessage);
            m_GeneratorSettings.GetParameter("Id").Value = "ComCodeGenerator";
            m_GeneratorSettings.GetParameter("Version").Value = "1.0";
            m_GeneratorSettings.GetParameter("RelativePath").Value = "." + Path.DirectorySeparatorChar + "flexraycom";
        }
    }
}
