/*
 * Maps each communication controller of a bus configuration to its membership ids and answers
 * lookups from a static dictionary. GetControllerMembershipDictionary builds the map, and a caller
 * must store it in ControllerMembershipDictionary before calling FastGetMembershipIdsByController,
 * which reads that field and throws if it is still null.
 */
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.AbstractGenerator.CommonHelpers;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;

static class GlobalParameters
{
    #region InternalProperty

    internal static IDictionary<IObjectBase, IList<int>> ControllerMembershipDictionary;

    #endregion

    #region PublicMethod

    internal static IDictionary<IObjectBase, IList<int>> GetControllerMembershipDictionary(IBusCfgData lbusCfgData)
    {
        IDictionary<IObjectBase, IList<int>> controllerMembershipDictionary = new Dictionary<IObjectBase, IList<int>>();

        //获取所有controller
        IEnumerable<IObjectBase> controllers = lbusCfgData.Entities.CommunicationController.TopNodes;

        foreach (var controller in controllers)
        {
            //根据controller获取其membership id
            var membershipIds = CommonDMChecker.GetMembershipIdsByController(controller);

            // Dictionary.Add throws ArgumentException if the same controller appears twice among
            // the top nodes.
            controllerMembershipDictionary.Add(controller, membershipIds.ToList());
        }

        return controllerMembershipDictionary;
    }

    /// <summary>
    /// 根据控制器获取其membership id
    /// </summary>
    /// <param name="controller"></param>
    /// <returns></returns>
    internal static IList<int> FastGetMembershipIdsByController(IObjectBase controller)
    {
        // A controller missing from the map yields a new empty list, not null.
        if (!ControllerMembershipDictionary.ContainsKey(controller))
        {
            return new List<int>();
        }

        IList<int> membershipIds;
        ControllerMembershipDictionary.TryGetValue(controller, out membershipIds);

        return membershipIds;
    }
    #endregion
}
