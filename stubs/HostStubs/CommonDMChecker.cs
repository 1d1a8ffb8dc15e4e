// Stand-in for the host's helper CommonDMChecker: questions about channels, memberships, buffers and senders
// that the generator asks of the data model, answered from the graph.
//
// Data it reads beside the attributes the generator names: "Channel" ("A" or "B") and "CommonBufferMode"
// (bool) on a bus-configuration Frame or LPDU (a frame without them takes its LPDU's, a signal instance its
// frame's); the matrix uses both channels when it holds two Channel nodes.
namespace torneTec.FlexRayMM.AbstractGenerator.CommonHelpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using HostStubs;
    using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
    using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
    using TorneTec.Hbc.Data;

    public static class CommonDMChecker
    {
        /// <summary>"_" and the configuration id when the project is prepared for several busses on one node and the id is not 0; else "".</summary>
        public static string GetConfigIdAsVariablePostfix(IBusCfgData busCfgData)
        {
            IObjectBase root = busCfgData.Entities.Root.TopNodes.FirstOrDefault();
            IObjectBase settings = root == null ? null : busCfgData.Entities.Root.Relations.IsParentOfBusCfgProjectSettings.Children(root).FirstOrDefault();
            if (settings == null || busCfgData.Entities.ProjectSettings.Data.PreparedForMultipleBussesOnCN.GetValue(settings) != true)
            {
                return "";
            }
            uint? configurationId = busCfgData.Entities.ProjectSettings.Data.ConfigurationId.GetValue(settings);
            return configurationId.GetValueOrDefault() == 0 ? "" : "_" + configurationId.Value;
        }

        /// <summary>"A" or "B": the channel of a bus-configuration frame, LPDU or signal instance.</summary>
        public static string GetFlexRayChannelNameOf(IObjectBase element)
        {
            return (string)Inherited((Node)element, "Channel") ?? "A";
        }

        /// <summary>True where a frame or LPDU is sent on both channels through one common buffer.</summary>
        public static bool GetCommonBufferModeFrom(IObjectBase element)
        {
            return Convert.ToBoolean(Inherited((Node)element, "CommonBufferMode") ?? false);
        }

        public static bool MoreThanOneChannelIsUsed(IKMatrixData kMatrixData)
        {
            return kMatrixData.Entities.Channel.TopNodes.Count() > 1;
        }

        /// <summary>
        /// "" where one channel is used; else "_chA" or "_chB", and "_chAB" for sending (direction 1) through a
        /// common buffer.
        /// </summary>
        public static string GetFlexRayChannelPostfix(IObjectBase element, int direction)
        {
            if (!MoreThanOneChannelIsUsed(((Node)element).Graph.KMatrixData))
            {
                return "";
            }
            if (direction == 1 && GetCommonBufferModeFrom(element))
            {
                return "_chAB";
            }
            return "_ch" + GetFlexRayChannelNameOf(element);
        }

        public static string GetFlexRayChannelPostfix(IObjectBase element, bool send)
        {
            return GetFlexRayChannelPostfix(element, send ? 1 : 0);
        }

        /// <summary>The membership ids (CCMembership) of the ports whose frames or LPDUs lie in the controller's buffers.</summary>
        public static IEnumerable<int> GetMembershipIdsByController(IObjectBase controller)
        {
            IBusCfgData busCfgData = ((Node)controller).Graph.BusCfgData;
            var buffers = busCfgData.Entities.CCBuffer.TopNodes
                .Where(buffer => busCfgData.Entities.CCBuffer.Relations.IsChildOfBusCfgCommunicationController.Children(buffer).Contains(controller));
            return buffers.SelectMany(buffer => BufferedElements(busCfgData).Where(element => Buffers(busCfgData, element).Contains(buffer))
                    .SelectMany(element => Ports(busCfgData, element, SendingBuffer(busCfgData, buffer))))
                .Select(port => Membership(busCfgData, port)).Distinct().ToList();
        }

        /// <summary>Every membership id of the ports (only the out-ports for Tx).</summary>
        public static IEnumerable<int> GetAllMemberships(IBusCfgData busCfgData, EMembershipDirection direction)
        {
            IEnumerable<IObjectBase> ports = direction == EMembershipDirection.Tx ? busCfgData.Entities.OutPort.TopNodes : busCfgData.Entities.AbstractPort.TopNodes;
            return ports.Select(port => Membership(busCfgData, port)).Distinct().ToList();
        }

        /// <summary>The slot ids of the frames or LPDUs that lie in a buffer and have a port of the membership, on the channel asked.</summary>
        public static IEnumerable<uint> GetBufferOperatedSlotIdsByMembership(IBusCfgData busCfgData, int membershipId, EMembershipDirection direction, EFlexRayChannelName channel)
        {
            return BufferedElements(busCfgData)
                .Where(element => channel == EFlexRayChannelName.Any || channel == EFlexRayChannelName.UNSPECIFIED || GetFlexRayChannelNameOf(element) == channel.ToString())
                .Where(element => Ports(busCfgData, element, direction == EMembershipDirection.Tx ? true : (bool?)null).Any(port => Membership(busCfgData, port) == membershipId))
                .Select(element => SlotId(busCfgData, element)).Distinct().ToList();
        }

        /// <summary>The short names of the matrix ECUs of the ports of a membership.</summary>
        public static IEnumerable<string> GetEcuShortNameByMembership(IKMatrixData kMatrixData, IBusCfgData busCfgData, int membershipId)
        {
            return busCfgData.Entities.AbstractPort.TopNodes
                .Where(port => Membership(busCfgData, port) == membershipId)
                .SelectMany(port => busCfgData.Entities.AbstractPort.Relations.ECURef.Children(port))
                .Select(ecu => kMatrixData.Entities.Element.Data.ShortName.GetValue(ecu)).Distinct().ToList();
        }

        /// <summary>The ECUs whose matrix out-ports send the signal instance.</summary>
        public static IEnumerable<IObjectBase> GetSendingEcuOfKmatrixSignalInstance(IObjectBase signalInstance, bool viaOutPorts, string channelName)
        {
            IKMatrixData kMatrixData = ((Node)signalInstance).Graph.KMatrixData;
            return kMatrixData.Entities.SignalInstance.Relations.IsChildOfKMatrixOutPort.Children(signalInstance)
                .SelectMany(port => kMatrixData.Entities.OutPort.Relations.IsChildOfKMatrixECU.Children(port)).Distinct().ToList();
        }

        /// <summary>The ECUs that send any instance of the matrix signal.</summary>
        public static IEnumerable<IObjectBase> GetSendingEcusOfKmatrixSignal(IObjectBase signal, bool viaOutPorts, string channelName)
        {
            IKMatrixData kMatrixData = ((Node)signal).Graph.KMatrixData;
            return kMatrixData.Entities.Signal.Relations.IsParentOfKMatrixSignalInstance.Children(signal)
                .SelectMany(instance => GetSendingEcuOfKmatrixSignalInstance(instance, viaOutPorts, channelName)).Distinct().ToList();
        }

        private static object Inherited(Node element, string attribute)
        {
            object value;
            if (element.Attributes.TryGetValue(attribute, out value) && value != null)
            {
                return value;
            }
            Node parent = element.Related("IsChildOfBusCfgFrame").Concat(element.Related("IsChildOfBusCfgLPDU")).FirstOrDefault();
            return parent == null ? null : Inherited(parent, attribute);
        }

        private static int Membership(IBusCfgData busCfgData, IObjectBase port)
        {
            return busCfgData.Entities.AbstractPort.Data.CCMembership.GetValue(port).GetValueOrDefault(-1);
        }

        /// <summary>Frames and LPDUs that lie in a controller buffer.</summary>
        private static IEnumerable<IObjectBase> BufferedElements(IBusCfgData busCfgData)
        {
            return busCfgData.Entities.Frame.TopNodes.Concat(busCfgData.Entities.LPDU.TopNodes).Where(element => Buffers(busCfgData, element).Any());
        }

        private static IEnumerable<IObjectBase> Buffers(IBusCfgData busCfgData, IObjectBase element)
        {
            return busCfgData.Entities.Frame.CanHandleEntity(element)
                ? busCfgData.Entities.Frame.Relations.IsChildOfBusCfgCCBuffer.Children(element)
                : busCfgData.Entities.LPDU.Relations.IsChildOfBusCfgCCBuffer.Children(element);
        }

        /// <summary>True for a transmit buffer, false for a receive one, null where the buffer has no direction.</summary>
        private static bool? SendingBuffer(IBusCfgData busCfgData, IObjectBase buffer)
        {
            EBufferDirection? direction = busCfgData.Entities.CCBuffer.Data.BufferDirection.GetValue(buffer);
            return direction.HasValue ? direction == EBufferDirection.Transmit : (bool?)null;
        }

        /// <summary>The out-ports (sending true), the in-ports (false) or all ports (null) of a frame or LPDU.</summary>
        private static IEnumerable<IObjectBase> Ports(IBusCfgData busCfgData, IObjectBase element, bool? sending)
        {
            bool frame = busCfgData.Entities.Frame.CanHandleEntity(element);
            IEnumerable<IObjectBase> outPorts = frame ? busCfgData.Entities.Frame.Relations.IsChildOfBusCfgOutPort.Children(element) : busCfgData.Entities.LPDU.Relations.IsChildOfBusCfgOutPort.Children(element);
            IEnumerable<IObjectBase> inPorts = frame ? busCfgData.Entities.Frame.Relations.IsChildOfBusCfgInPort.Children(element) : busCfgData.Entities.LPDU.Relations.IsChildOfBusCfgInPort.Children(element);
            return sending == true ? outPorts : sending == false ? inPorts : outPorts.Concat(inPorts);
        }

        /// <summary>The slot id of a frame (its matrix frame) or LPDU (its matrix LPDU).</summary>
        private static uint SlotId(IBusCfgData busCfgData, IObjectBase element)
        {
            IKMatrixData kMatrixData = ((Node)element).Graph.KMatrixData;
            int? slotId = busCfgData.Entities.Frame.CanHandleEntity(element)
                ? kMatrixData.Entities.Frame.Data.SlotId.GetValue(busCfgData.Entities.Frame.Relations.ECUFrameRef.Children(element).First())
                : kMatrixData.Entities.LPDU.Data.SlotId.GetValue(busCfgData.Entities.LPDU.Relations.ECULPDURef.Children(element).First());
            return (uint)slotId.Value;
        }
    }
}
