/*
 * Builds the raw frame-access API entries of the virtual code for one frame cache variable. Each
 * method first checks the frame's global direction. It then has VirtualAPIBuilder.CreateFrameAPI
 * create the function, with the dsftcomRawAccessStatus typedef as its return type. Next it fills
 * in the function's parameters and local variables, whose types are looked up by name in the HAL
 * elements dictionary of the virtual code, and finally stores the function on the frame variable.
 * The set builder accepts SEND and BOTH frames and the get builder accepts only RECEIVE frames, so
 * calling both for one frame attaches at most one of the two APIs.
 */
using System;

namespace torneTec.FlexRayMM.FTComCodeGenerator.FTComCodeBuilder.VirtualCodeBuilder
{
    /// <summary>
    /// This class is responsible to build virtual code API and variables and add them to the virtual code.
    /// </summary>
    internal static class VirtualRawAccessRelatedBuilder
    {
        /// <summary>
        /// This method builds the virtual code related to the TXFrame raw data set API.
        /// </summary>
        /// <param name="virtualCode">The virtual code.</param>
        /// <param name="frameCacheVariable">The generated FrameVariable in the virtual code.</param>
        /// <param name="fibexPlusMode">true if importing configuration with fibex files.</param>
        /// <param name="accessorObj">An instance of BDASAccessors class contains the predefined BDAS accessors.</param>
        internal static void TXFrameRawDataSet(VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualFTComCode.FrameRelatedAPI api;
            VirtualFTComCode.Variable para;
            // The status typedef is fetched before the direction check, so the lookup happens for
            // every frame, including one that ends up with no API. A missing key makes the
            // dictionary indexer throw, and an entry that is not a Typedef makes the cast throw.
            VirtualFTComCode.DataType typeDef = (VirtualFTComCode.Typedef)virtualCode.HALElements["dsftcomRawAccessStatus"];

            // Worked cases: a SEND or BOTH frame gets the set API here, while a RECEIVE frame is
            // left without one and is handled by RXFrameRawDataGet instead.
            if (frameCacheVariable.GlobalDirection == VirtualFTComCode.EDirection.SEND
                || frameCacheVariable.GlobalDirection == VirtualFTComCode.EDirection.BOTH)
            {
                // CreateFrameAPI receives the name prefix, the API kind, the frame and the
                // remaining arguments, and returns the function that the lines below extend with
                // parameters and locals.
                api = VirtualAPIBuilder.CreateFrameAPI(virtualCode, typeDef, "dsftcom_raw_data_set_", VirtualFTComCode.EFrameRelatedAPIType.FrameRawDataSet, frameCacheVariable, 1, fibexPlusMode, accessorObj);

                // pData is declared as a pointer to UInt8, and StartBitPosition, Length and
                // MaxLength follow as UInt32 values. The order numbers 0 to 10 run on as one
                // sequence across parameters and locals. Unlike the get builder, these entries are
                // added without a ContainsKey guard.
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt8"], "pData", 0);
                para.IsPointer = true;
                api.ParametersCollection.Add(para.Identifier, para);
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "StartBitPosition", 1);
                api.ParametersCollection.Add(para.Identifier, para);
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "Length", 2);
                api.ParametersCollection.Add(para.Identifier, para);
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "MaxLength", 3);
                api.ParametersCollection.Add(para.Identifier, para);
                // From here on, the entries go into the local variables of the API, not its
                // parameters. Status has the same typedef as the function's return type.
                para = new VirtualFTComCode.Variable(typeDef, "Status", 4);
                api.LocalVariablesCollection.Add(para.Identifier, para);
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt8"], "nData", 5);
                api.LocalVariablesCollection.Add(para.Identifier, para);
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "pos", 6);
                api.LocalVariablesCollection.Add(para.Identifier, para);
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "tmp_len", 7);
                api.LocalVariablesCollection.Add(para.Identifier, para);
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "cpy_len", 8);
                api.LocalVariablesCollection.Add(para.Identifier, para);
                // int_status is the only entry whose type is neither UInt8, UInt32 nor the status
                // typedef; it uses the rtlib_int_status_t HAL element.
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["rtlib_int_status_t"], "int_status", 9);
                api.LocalVariablesCollection.Add(para.Identifier, para);
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "i", 10);
                api.LocalVariablesCollection.Add(para.Identifier, para);

                // This method assigns RelatedFrameRawDataSet only for SEND and BOTH frames; for a
                // RECEIVE frame it leaves the property untouched.
                frameCacheVariable.RelatedFrameRawDataSet = api;
            }
        }

        /// <summary>
        /// This method builds the virtual code related to the RXFrame raw data get API.
        /// </summary>
        /// <param name="virtualCode">The virtual code.</param>
        /// <param name="frameCacheVariable">The generated FrameVariable in the virtual code.</param>
        /// <param name="fibexPlusMode">true if importing configuration with fibex files.</param>
        /// <param name="accessorObj">An instance of BDASAccessors class contains the predefined BDAS accessors.</param>
        internal static void RXFrameRawDataGet(VirtualFTComCode.VirtualFTComCode virtualCode, VirtualFTComCode.FrameVariable frameCacheVariable, bool fibexPlusMode, BDASAccessors accessorObj)
        {
            VirtualFTComCode.FrameRelatedAPI api;
            VirtualFTComCode.Variable para;
            // This is the same typedef lookup as in the set builder, also done before the
            // direction check, with the same throwing cases.
            VirtualFTComCode.DataType typeDef = (VirtualFTComCode.Typedef)virtualCode.HALElements["dsftcomRawAccessStatus"];

            // Only RECEIVE qualifies here, so a BOTH frame gets the set API but no get API from
            // this method.
            if (frameCacheVariable.GlobalDirection == VirtualFTComCode.EDirection.RECEIVE)
            {
                api = VirtualAPIBuilder.CreateFrameAPI(virtualCode, typeDef, "dsftcom_raw_data_get_", VirtualFTComCode.EFrameRelatedAPIType.FrameRawDataGet, frameCacheVariable, 1, fibexPlusMode, accessorObj);

                // Each entry is added only when its name is not yet in the collection. A
                // same-named entry that is already present is kept unchanged, and the newly
                // created Variable is simply dropped. The parameter names, types and order numbers
                // match the set builder's.
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt8"], "pData", 0);
                para.IsPointer = true;
                if (!api.ParametersCollection.ContainsKey(para.Identifier))
                {
                    api.ParametersCollection.Add(para.Identifier, para);
                }
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "StartBitPosition", 1);
                if (!api.ParametersCollection.ContainsKey(para.Identifier))
                {
                    api.ParametersCollection.Add(para.Identifier, para);
                }
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "Length", 2);
                if (!api.ParametersCollection.ContainsKey(para.Identifier))
                {
                    api.ParametersCollection.Add(para.Identifier, para);
                }
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "MaxLength", 3);
                if (!api.ParametersCollection.ContainsKey(para.Identifier))
                {
                    api.ParametersCollection.Add(para.Identifier, para);
                }
                // The locals are guarded the same way as the parameters. Status again uses the
                // typedef that serves as the function's return type.
                para = new VirtualFTComCode.Variable(typeDef, "Status", 4);
                if (!api.LocalVariablesCollection.ContainsKey(para.Identifier))
                {
                    api.LocalVariablesCollection.Add(para.Identifier, para);
                }
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt8"], "nData", 5);
                if (!api.LocalVariablesCollection.ContainsKey(para.Identifier))
                {
                    api.LocalVariablesCollection.Add(para.Identifier, para);
                }
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "pos", 6);
                if (!api.LocalVariablesCollection.ContainsKey(para.Identifier))
                {
                    api.LocalVariablesCollection.Add(para.Identifier, para);
                }
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "tmp_len", 7);
                if (!api.LocalVariablesCollection.ContainsKey(para.Identifier))
                {
                    api.LocalVariablesCollection.Add(para.Identifier, para);
                }
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "cpy_len", 8);
                if (!api.LocalVariablesCollection.ContainsKey(para.Identifier))
                {
                    api.LocalVariablesCollection.Add(para.Identifier, para);
                }
                // int_status needs the rtlib_int_status_t key in the HAL elements; the UInt32
                // locals pos, tmp_len, cpy_len and i need the UInt32 key.
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["rtlib_int_status_t"], "int_status", 9);
                if (!api.LocalVariablesCollection.ContainsKey(para.Identifier))
                {
                    api.LocalVariablesCollection.Add(para.Identifier, para);
                }
                para = new VirtualFTComCode.Variable((VirtualFTComCode.DataType)virtualCode.m_HALElements["UInt32"], "i", 10);
                if (!api.LocalVariablesCollection.ContainsKey(para.Identifier))
                {
                    api.LocalVariablesCollection.Add(para.Identifier, para);
                }

                // This method assigns RelatedFrameRawDataGet only for RECEIVE frames; for any
                // other direction it leaves the property untouched.
                frameCacheVariable.RelatedFrameRawDataGet = api;
            }
        }
    }

}
