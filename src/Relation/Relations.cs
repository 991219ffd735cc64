using System.Collections;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data.Helpers.Decorator.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Sequence;
using TorneTec.Hbc.Data.Helpers.Decorator.Sequence;

namespace torneTec.EIF.Datamanager.TSystem.Relation
{
    /// <summary>
    /// One class serves both the forward and the inverse relation names, and each name has its own
    /// provider method below.
    /// </summary>
    [RelationAccessor("torneTec_EIF_TSystem")]
    [RelationAccessor("torneTec_EIF_TSystemInverse")]
    public class Relations
    {
        /// <summary>
        /// Wraps the kernel's entity relation and system relation in the redirect relation, so that
        /// callers of this name reach the target-system entities through data management.
        /// </summary>
        [RelationAccessorProvider("torneTec_EIF_TSystem")]
        public static IRelationAccessor TSystemRelation(IInitializationInfo initInfo, IList args)
        {
            Container cont = new Container("torneTec_EIF_TSystem", "Handle handling tsystem entities");
            cont.Add(typeof(Access), initInfo.Access); // Data access used by data management
            cont.Add("DataKernel", typeof(Access), initInfo.BaseAccess); // Data access used by data kernel
            // Get the relationships
            return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect", cont, initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_TSystemEntities"), initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_TSystem"));
        }

        /// <summary>
        /// Builds the redirect the other way: from a target system through the kernel's inverse
        /// relations back to the owner of its entities.
        /// </summary>
        [RelationAccessorProvider("torneTec_EIF_TSystemInverse")]
        public static IRelationAccessor TSystemInverseRelation(IInitializationInfo initInfo, IList args)
        {
            Container cont = new Container("torneTec_EIF_TSystemInverse", "Handle handling tsystem entities");
            cont.Add(typeof(Access), initInfo.Access); // Data access used by data management
            cont.Add("DataKernel", typeof(Access), initInfo.BaseAccess); // Data access used by data kernel
            // Get the relationships
            return initInfo.Access.DataAspect.GetRelationAccessor("torneTec_EIF_Redirect", cont, initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_TSystemInverse"), initInfo.BaseAccess.DataAspect.GetRelationAccessor("torneTec_EIF_TSystemEntitiesInverse"));
        }
    }
}
