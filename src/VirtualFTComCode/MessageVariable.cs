using System;
using TorneTec.Hbc.Data;

namespace torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode
{
    /// <summary>
    /// Message Variable
    /// </summary>
    internal class MessageVariable : Variable
    {
        /// <summary>
        /// Related HIL signal of this message
        /// </summary>
        IObjectBase m_RelatedHILSignal;

        /// <summary>
        /// Related ECU of this message
        /// </summary>
        IObjectBase m_RelatedECU;

        /// <summary>
        /// Indicates wheter this message is a input or output message
        /// </summary>
        EDirection m_Direction;

        /// <summary>
        /// Twin Message if CSM is enabled
        /// </summary>
        MessageVariable m_TwinMessage;

        /// <summary>
        /// Second Twin Message if CSMP is enabled
        /// </summary>
        MessageVariable m_SecondChannelTwinMessage;

        /// <summary>
        /// Related Physical Data Type of this message
        /// </summary>
        Typedef m_PhysicalDataType;

        /// <summary>
        /// Related Manipulation Control Variable, if Manipulation Design Mode is on
        /// </summary>
        ManipulationControlVariable m_RelatedManipulationControlVariable;

        /// <summary>
        /// Related Manipulation Data Variable, if Manipulation Design Mode is on
        /// </summary>
        ManipulationDataVariable m_RelatedManipulationDataVariable;

        /// <summary>
        /// Data accessor instance
        /// </summary>
        BDASAccessors m_accessorObj;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="type">return type of the variable</param>
        /// <param name="identifier">variable name</param>
        /// <param name="order">declardation order</param>
        /// <param name="relatedHILSignal">related HIL signal</param>
        /// <param name="physicalDataType">type of the value range, if not pysical CType will be used</param>
        /// <param name="accessorObj">BusWrappers Data Wrapper Boject</param>
        public MessageVariable(DataType type, String identifier, int order, IObjectBase relatedHILSignal, Typedef physicalDataType,
                               BDASAccessors accessorObj)
            : base(type, identifier, order)
        {
            // This constructor leaves the related ECU null and the direction at the default enum
            // value until Direction is set.
            this.m_RelatedHILSignal = relatedHILSignal;
            this.m_PhysicalDataType = physicalDataType;
            this.m_accessorObj = accessorObj;
        }

        /// <summary>
        /// Constructor for the messages having the range in CType
        /// </summary>
        /// <param name="type">return type of the variable</param>
        /// <param name="identifier">variable name</param>
        /// <param name="order">declardation order</param>
        /// <param name="relatedHILSignal">related HIL signal</param>
        /// <param name="relatedECU">related ECU signal</param>
        /// <param name="physicalDataType">type of the value range, if not pysical CType will be used</param>
        /// <param name="accessorObj">BusWrappers Data Wrapper Boject</param>
        public MessageVariable(DataType type, String identifier, int order, IObjectBase relatedHILSignal, IObjectBase relatedECU , Typedef physicalDataType,
                               BDASAccessors accessorObj)
            : base(type, identifier, order)
        {
            this.m_RelatedHILSignal = relatedHILSignal;
            // Only this overload records the related ECU; messages built with the other overload
            // return null from RelatedECU.
            this.m_RelatedECU = relatedECU;
            this.m_PhysicalDataType = physicalDataType;
            this.m_accessorObj = accessorObj;
        }

        /// <summary>
        /// Gets the Related HIl Signal IObject
        /// </summary>
        public IObjectBase RelatedHILSignal
        { get 
            {
                return this.m_RelatedHILSignal;        
            } 
        }

        /// <summary>
        /// Gets the Related ECU Signal IObject
        /// </summary>
        public IObjectBase RelatedECU
        {
            get
            {
                return this.m_RelatedECU;
            }
        }

        /// <summary>
        /// Gets or sets the Direction
        /// </summary>
        public EDirection Direction
        {
            get { return this.m_Direction; }
            set { this.m_Direction = value; }
        }
        /// <summary>
        /// Gets or sets the twin message
        /// </summary>
        public MessageVariable TwinMessage
        {
            // Set when CSM is enabled; the frame cache builder uses it to choose which message of
            // a BOTH-direction message belongs to a receive cache.
            get { return this.m_TwinMessage; }
            set { this.m_TwinMessage = value; }
        }
        /// <summary>
        /// Gets or sets the second channel twin message
        /// </summary>
        public MessageVariable SecondChannelTwinMessage
        {
            // Set when CSMP is enabled; it is checked only after TwinMessage has failed to match.
            get{return this.m_SecondChannelTwinMessage;}
            set{ this.m_SecondChannelTwinMessage = value; }
        }
        /// <summary>
        /// Gets or sets the physical range
        /// </summary>
        public Typedef PhysicalDataType
        {
            get { return this.m_PhysicalDataType; }
            set { this.m_PhysicalDataType = value; }
        }

        /// <summary>
        /// Gets or sets the related manipulation control variable
        /// </summary>
        internal ManipulationControlVariable RelatedManipulationControlVariable
        {
            get { return this.m_RelatedManipulationControlVariable; }
            set { this.m_RelatedManipulationControlVariable = value; }
        }
        /// <summary>
        /// Gets or sets the related manipulation data variable
        /// </summary>
        internal ManipulationDataVariable RelatedManipulationDataVariable
        {
            get { return this.m_RelatedManipulationDataVariable; }
            set { this.m_RelatedManipulationDataVariable = value; }
        }

        /// <summary>
        /// Implementation of IComparable.CompareTo
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override int CompareTo(object obj)
        {
            int ret = 0;

            // Messages are grouped by Direction first, smaller enum values sorting first;
            // non-message objects fall straight through to the base comparison.
            if (obj is MessageVariable)
            {
                MessageVariable comp = (MessageVariable)obj;

                if (comp.Direction > this.Direction)
                {
                    ret = -1;
                }
                else if ( comp.Direction < this.Direction )
                {
                    ret = 1;
                }

                // direction comparison resulted in 'identical' so call 
                // base class compare
                //
                if (ret == 0)
                {
                    ret = base.CompareTo(obj);
                }
            }
            else
            {
                ret = base.CompareTo(obj);
            }

            return ret;
        }
    }
}
