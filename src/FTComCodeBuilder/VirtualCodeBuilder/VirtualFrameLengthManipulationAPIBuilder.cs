/*
 * Builds virtual API descriptors for a frame's payload length: a change API for frames that are
 * sent and a get API for frames that are received. Each method asks
 * VirtualAPIBuilder.CreateFrameAPI for a FrameRelatedAPI, links it back onto the frame variable,
 * then adds a parameter or local variable typed from the HAL element table. A frame with direction
 * BOTH gets both APIs, the get API going to its twin frame.
 */
using torneTec.FlexRayMM.FTComCodeGenerator.VirtualFTComCode;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
    internal static class VirtualFrameLengthManipulationAPIBuilder
    {
        internal static void TXFrameLengthChangeAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == EDirection.SEND || frameCacheVariable.GlobalDirection == EDirection.BOTH)
            {
                // The API returns the dsftcomPayloadLengthChangeStatus type and is named from the
                // given prefix plus the frame.
                FrameRelatedAPI relatedLengthChange = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)(virtualCode.m_HALElements["dsftcomPayloadLengthChangeStatus"]), "dsftcom_frame_length_change_", EFrameRelatedAPIType.FrameLengthChange, frameCacheVariable, 4, fibexPlusMode, accessorObj);
                frameCacheVariable.RelatedFrameLengthChange = relatedLengthChange;

                if (relatedLengthChange != null)
                {
                    // The requested length enters as a UInt32 parameter named PayloadLength.
                    Variable payloadLength = new Variable((DataType)(virtualCode.m_HALElements["UInt32"]), "PayloadLength", 0);
                    relatedLengthChange.ParametersCollection.Add(payloadLength.Identifier, payloadLength);
                }
                // The check keeps a second Status entry from being added if this API already holds
                // one.
                if (!(relatedLengthChange.LocalVariablesCollection.ContainsKey("Status")))
                {
                    DataType localVariableType = (DataType)virtualCode.HALElements["dsftcomPayloadLengthChangeStatus"];
                    Variable localVariable = new Variable(localVariableType, "Status", 0);
                    relatedLengthChange.LocalVariablesCollection.Add(localVariable.Identifier, localVariable);
                }
            }
        }

        internal static void RXFrameLengthGetAPI(VirtualFTComCode.VirtualFTComCode virtualCode, FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            if (frameCacheVariable.GlobalDirection == EDirection.RECEIVE || frameCacheVariable.GlobalDirection == EDirection.BOTH)
            {
                // For BOTH, the receive side is the twin frame, so the get API and its
                // back-reference are stored there; the reassignment only affects this method.
                if (frameCacheVariable.GlobalDirection == EDirection.BOTH)
                {
                    frameCacheVariable = frameCacheVariable.TwinFrame;
                }

               
                FrameRelatedAPI relatedFrameLenghGet = VirtualAPIBuilder.CreateFrameAPI(virtualCode, (DataType)(virtualCode.m_HALElements["UInt32"]), "dsftcom_frame_length_get_", EFrameRelatedAPIType.FrameLengthGet, frameCacheVariable, 4, fibexPlusMode, accessorObj);
                frameCacheVariable.RelatedFrameLengthGet = relatedFrameLenghGet;

                // Here PayloadLength is a local variable, not a parameter as in the change API.
                if (!(relatedFrameLenghGet.LocalVariablesCollection.ContainsKey("PayloadLength")))
                {
                    Variable localVariable = new Variable((DataType)(virtualCode.HALElements["UInt32"]), "PayloadLength", 0);
                    relatedFrameLenghGet.LocalVariablesCollection.Add(localVariable.Identifier, localVariable);
                }
            }
        }
    }
}
