/*
 * Holds the FTCom generator's settings as parameter objects registered in the inherited parameter
 * collection, and saves and restores their values through .NET serialization. Both constructors
 * call CreateParameters first, so every field exists with its default before anything reads or
 * sets it. The deserializing constructor then overwrites those defaults from the stored entries:
 * the two check flags must be present, while the four TRC and reset flags are optional and keep
 * their defaults when absent. GetObjectData writes the same entry names and then lets the base
 * class add its own.
 */
namespace torneTec.FlexRayMM.FTComCodeGenerator
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Collections.Generic;

    using torneTec.FlexRayMM.AbstractGenerator;
    using torneTec.FlexRayMM.AbstractGenerator.Interfaces;
    using torneTec.FlexRayMM.MessageManager.Interfaces;

    /// <summary>
    /// This class holds the settings for the FTCom code generator.
    /// </summary>
    [Serializable()]
    class FTComCodeGeneratorSettings : GeneratorSettings, ISerializable
    {
        /// <summary>
        /// Each field points to the same parameter object that CreateParameters registers in
        /// m_GeneratorParametersCollection under its Id, so a value set through the field is the
        /// value held in the collection.
        /// </summary>
        private IGeneratorParameter m_ConsistencyCheck;
        private IGeneratorParameter m_IntegrityCheck;
        protected IGeneratorParameter m_ProjectName;
        protected IGeneratorParameter m_GenerateTRCRXAccessAPI;
        protected IGeneratorParameter m_GenerateTRCTXAccessAPI;
        protected IGeneratorParameter m_TRCUsesPhysicalDataType;
        protected IGeneratorParameter m_ResetManipulationLayerAfterBusResynchronization;

        /// <summary>
        /// Initializes a new instance of code generator settings and sets the send message object.
        /// </summary>
        /// <param name="sendMessage">The send message of the generator.</param>
        public FTComCodeGeneratorSettings(SendMessage sendMessage)
            : base(sendMessage)
        {
            // Without this call the parameter fields stay null and GetObjectData would throw a
            // NullReferenceException on its first line.
            this.CreateParameters();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FTComCodeGeneratorSettings"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public FTComCodeGeneratorSettings(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
            IDictionary<string, object> dictinoary;
            object value;
            // A fixed culture is passed to Convert.ToBoolean so that reading stored values does
            // not depend on the current machine's culture settings.
            IFormatProvider formatProvider = CultureInfo.GetCultureInfo("en-US");

            // Parameters are built first so that any optional flag missing from the stream simply
            // keeps its default value.
            this.CreateParameters();
            dictinoary = new Dictionary<string, object>();
            // SerializationInfo has no try-style lookup, so every entry is copied into a
            // dictionary; optional names can then be probed instead of letting GetValue throw for
            // a missing name.
            System.Collections.IEnumerator enumerator = info.GetEnumerator();
            if (enumerator != null)
            {
                while (enumerator.MoveNext())
                {
                    // SerializationInfo.AddValue rejects duplicate names, so the names read back
                    // here are unique and Add does not throw on a repeated key.
                    dictinoary.Add(((SerializationEntry)(enumerator.Current)).Name.ToString(), ((SerializationEntry)(enumerator.Current)).Value);
                }
            }

            // GetBoolean throws a SerializationException when the named entry is missing, so these
            // two flags are required in every stored stream.
            this.m_ConsistencyCheck.Value = info.GetBoolean("m_ConsistencyCheck");
            this.m_IntegrityCheck.Value = info.GetBoolean("m_IntegrityCheck");
            // Each optional flag is applied only when its entry exists and is not null; for
            // example, a stream holding only the two check entries loads with all four of these
            // flags left at their CreateParameters defaults.
            if (dictinoary.TryGetValue("m_GenerateTRCRXAccessAPI", out value) && value != null)
            {
                this.m_GenerateTRCRXAccessAPI.Value = Convert.ToBoolean(value, formatProvider);
            }
            if (dictinoary.TryGetValue("m_GenerateTRCTXAccessAPI", out value) && value != null)
            {
                this.m_GenerateTRCTXAccessAPI.Value = Convert.ToBoolean(value, formatProvider);
            }
            if (dictinoary.TryGetValue("m_TRCUsesPhysicalDataType", out value) && value != null)
            {
                this.m_TRCUsesPhysicalDataType.Value = Convert.ToBoolean(value, formatProvider);
            }
            if (dictinoary.TryGetValue("m_ResetManipulationLayerAfterBusResynchronization", out value) && value != null)
            {
                this.m_ResetManipulationLayerAfterBusResynchronization.Value = Convert.ToBoolean(value, formatProvider);
            }
        }

        /// <summary>
        /// Creates all parameters for the generator.
        /// </summary>
        protected void CreateParameters()
        {            
            // Every parameter is created and then registered by its Id; the boolean ones start as
            // false.
            this.m_ConsistencyCheck = new GeneratorParameter("ConsistencyCheck", typeof(bool),
               false, true, this.m_SendMessage);
            this.m_GeneratorParametersCollection.Add(this.m_ConsistencyCheck.Id, this.m_ConsistencyCheck);

            this.m_IntegrityCheck = new GeneratorParameter("IntegrityCheck", typeof(bool),
               false, true, this.m_SendMessage);
            this.m_GeneratorParametersCollection.Add(this.m_IntegrityCheck.Id, this.m_IntegrityCheck);

            this.m_ProjectName = new GeneratorParameter("ProjectName", typeof(string),
               "", true, this.m_SendMessage);
            this.m_GeneratorParametersCollection.Add(this.m_ProjectName.Id, this.m_ProjectName);

            this.m_GenerateTRCRXAccessAPI = new GeneratorParameter("GenerateTRCRXAccessAPI", typeof(bool),
               false, true, this.m_SendMessage);
            this.m_GeneratorParametersCollection.Add(this.m_GenerateTRCRXAccessAPI.Id, this.m_GenerateTRCRXAccessAPI);

            this.m_GenerateTRCTXAccessAPI = new GeneratorParameter("GenerateTRCTXAccessAPI", typeof(bool),
               false, true, this.m_SendMessage);
            this.m_GeneratorParametersCollection.Add(this.m_GenerateTRCTXAccessAPI.Id, this.m_GenerateTRCTXAccessAPI);

            this.m_TRCUsesPhysicalDataType = new GeneratorParameter("TRCUsesPhysicalDataType", typeof(bool),
               false, true, this.m_SendMessage);
            this.m_GeneratorParametersCollection.Add(this.m_TRCUsesPhysicalDataType.Id, this.m_TRCUsesPhysicalDataType);
            
            this.m_ResetManipulationLayerAfterBusResynchronization = new GeneratorParameter("ResetManipulationLayerAfterBusResynchronization", typeof(bool),
                false, true, true, true, this.m_SendMessage);
            this.m_GeneratorParametersCollection.Add(this.m_ResetManipulationLayerAfterBusResynchronization.Id, this.m_ResetManipulationLayerAfterBusResynchronization);
        }

        /// <summary>
        /// Fills the <see cref="SerializationInfo"/> with all data needed to
        /// serialize or deserialize the current instance.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/>to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These entry names must match the ones the deserializing constructor reads; renaming
            // one would make loading throw for the two check flags, or silently fall back to the
            // default for the others.
            info.AddValue("m_ConsistencyCheck", this.m_ConsistencyCheck.Value);
            info.AddValue("m_IntegrityCheck", this.m_IntegrityCheck.Value);
            info.AddValue("m_GenerateTRCRXAccessAPI", this.m_GenerateTRCRXAccessAPI.Value);
            info.AddValue("m_GenerateTRCTXAccessAPI", this.m_GenerateTRCTXAccessAPI.Value);
            info.AddValue("m_TRCUsesPhysicalDataType", this.m_TRCUsesPhysicalDataType.Value);
            info.AddValue("m_ResetManipulationLayerAfterBusResynchronization", this.m_ResetManipulationLayerAfterBusResynchronization.Value);

            // The base class adds its entries to the same SerializationInfo after these, so its
            // names must differ from the ones above, because AddValue throws on a duplicate name.
            base.GetObjectData(info, context);
        }
    }
}
