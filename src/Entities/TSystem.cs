/*
 * Exposes a TSystem entity's attributes over two data layers: a kernel layer (initInfo.BaseAccess)
 * that holds stored values and relations, and a management layer (initInfo.Access). The
 * constructor keeps both and then resolves the accessors and relations by name in InitAccessors,
 * and the providers and delete logic rely on those fields. BaseSystemName is handed out read-only,
 * CPUCrystalFrequency read-write, and IsDeleted through a getter and setter pair. Setting
 * IsDeleted to true cascades: it detaches the owning application, flags related opcode objects on
 * the management layer, updates status objects, and marks the system itself last.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using torneTec.EIF.Dataobject.Definitions.TSystem;
using torneTec.EIF.Dataobject.Definitions.Application;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Decorator.Sequence;
using torneTec.Common.Foundation.BasicDataStructures.Sequence;
using TorneTec.Hbc.Data.Helpers.Function;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.EIF.Datamanager.TSystem.Entities
{
    [PropertySet("torneTec_EIF_TSystem")]
    public class TSystem 
    {

        public TSystem(IInitializationInfo initInfo)
        {
            // Data access used by data kernel
            this.dataKernel = initInfo.BaseAccess;

            this.dataManagement = initInfo.Access;

            // Must run after both Access fields are assigned, because it reads dataKernel and
            // dataManagement to resolve every accessor and to build Handle.
            this.InitAccessors();
        }
        
        
        
        [DataAccessorProvider("BaseSystemName")]
        public IDataAccessor<string> BaseSystemName(IList args)
        {
            // Return simple CRUD data accessor.
            var res = new SimpleDecoratorDataAccessor<string>(this.datBaseSystemName);
            // With the ReadOnly settable function, callers can read the base system name through
            // this accessor but cannot change it.
            res.SettableFunction = SettableFunctions.ReadOnly;
            return res;
        }
        
        
        [DataAccessorProvider("CPUCrystalFrequency")]
        public IDataAccessor<uint> CPUCrystalFrequency(IList args)
        {
            // Return simple CRUD data accessor.
            return new SimpleDecoratorDataAccessor<uint>(this.datCPUCrystalFrequency);
        }

        [DataAccessorProvider()]
        public IDataAccessor<bool> IsDeleted()
        {
             // Binds the accessor to this instance's private getter and setter, so every read or
             // write goes through the cascade logic below rather than straight to storage.
             return new FunctorBasedDataAccessor<bool>(this.GetIsDeleted, this.SetIsDeleted);
        }

        private bool GetIsDeleted(IObjectBase obj)
        {
             // The kernel stores IsDeleted as a Bool3, and only IsTrue maps to true, so any Bool3
             // value other than True reads as not deleted.
             if (this.datIsDeleted.GetValue(obj).IsTrue)
             {
                 return true;
             }
             return false;
        }

        private IResult SetIsDeleted(IObjectBase obj, bool value)
        {
             // Only a true value cascades, while false just clears the system's own flag and
             // leaves the related objects as they are.
             if (value)
             {
                 // Only the first application child is used, and if there is none the removal step
                 // is skipped.
                 var app = this.relApplication.Children(obj).FirstOrDefault();
             
                 if (app != null)
                 {
                     // Removes the application to system link through the management-layer delete
                     // relation, which is resolved with Handle.
                     this.relDelete.Remove(app, obj);
                 }

                 // ToList takes a snapshot of the children, so the loop walks a fixed list while
                 // flags are being written.
                 var opcodes = this.relOpcodeInfo.Children(obj).ToList();
                 for (int i = 0; i < opcodes.Count; i++)
                 {
                     // These children are flagged through the management-layer bool IsDeleted
                     // accessor, not the kernel Bool3 one.
                     this.datIsDeletedClient.SetValue(opcodes[i], true);
                 }

                 var opcodeFormats = this.relOpcodeFormat.Children(obj).ToList();
                 for (int i = 0; i < opcodeFormats.Count; i++)
                 {
                     this.datIsDeletedClient.SetValue(opcodeFormats[i], true);
                 }

                 var sequences = this.relOpcodeSequenceInfo.Children(obj).ToList();
                 for (int i = 0; i < sequences.Count; i++)
                 {
                     this.datIsDeletedClient.SetValue(sequences[i], true);
                 }

                 var sequenceAction = this.relOpcodeAction.Children(obj).ToList();
                 for (int i = 0; i < sequenceAction.Count; i++)
                 {
                     this.datIsDeletedClient.SetValue(sequenceAction[i], true);
                 }

                 // Unlike the other relations, this result is checked for null, and a null result
                 // skips the status updates.
                 var loadedStatusObjs = this.relStatusToOrigCfgEntInv.Children(obj);
                 if (loadedStatusObjs != null)
                 {
                     foreach (var loadedStatusObj in loadedStatusObjs)
                     {
                         // Each loaded status object gets the Status value 1 written through the
                         // kernel accessor.
                         this.datStatus.SetValue(loadedStatusObj, 1u);
                     }
                 }

                 var cfgStatusObj = this.relCfgEntToStatus.Children(obj).FirstOrDefault();
                 if (cfgStatusObj != null)
                 {
                     if (value)
                     {
                         // The linked configuration status object is marked deleted in the kernel
                         // with the same Bool3 accessor as the system.
                         this.datIsDeleted.SetValue(cfgStatusObj, Bool3.True);
                     }
                 }

                 // The system's own flag is written last, and only this call's result is returned,
                 // because the results of the cascade writes above are discarded.
                 return this.datIsDeleted.SetValue(obj, Bool3.True);
             }
             else
             {
                 // Clearing writes Bool3.False explicitly instead of leaving a third state.
                 return this.datIsDeleted.SetValue(obj, Bool3.False);
             }
        }

        #region Data accessor initialization

        /// <summary>
        /// Initializes all accessors that are needed by the attribute providers.
        /// </summary>
        private void InitAccessors()
        {
            // The container registers the management access without a key and the kernel access
            // under "DataKernel", and it is passed only to the two management-layer relations
            // below.
            this.Handle = new Container("torneTec_EIF_SWModule", "Handle handling sw module entity");
            this.Handle.Add(typeof(Access), this.dataManagement); // Data access used by data management
            this.Handle.Add("DataKernel", typeof(Access), this.dataKernel); // Data access used by data kernel
            // Get the accessors
            this.datBaseSystemName = this.dataKernel.DataAspect.GetDataAccessor<string>("BaseSystemName");
            // These data accessors are resolved by attribute name on the kernel layer, and the
            // names must match the stored attributes.
            this.datCPUCrystalFrequency = this.dataKernel.DataAspect.GetDataAccessor<uint>("CPUCrystalFrequency");
            this.datIsDeleted = this.dataKernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
            // The same attribute name "IsDeleted" is resolved a second time on the management
            // layer as a plain bool, which SetIsDeleted uses for child objects.
            this.datIsDeletedClient = this.dataManagement.DataAspect.GetDataAccessor<bool>("IsDeleted");
            this.datStatus = this.dataKernel.DataAspect.GetDataAccessor<uint>("Status");

            // The kernel relations below are resolved by name without a container, and
            // SetIsDeleted reads children from each of them.
            this.relCfgEntToStatus = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status");
            this.relStatusToOrigCfgEntInv = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Cfg_StatusTodSPACE_EIF_ConfigurationEntitiesOrigInverse");
            this.relOpcodeInfo = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Opcode_Info");
            this.relOpcodeFormat = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Opcode_Format");
            this.relOpcodeSequenceInfo = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Opcode_Sequence_Info");
            this.relOpcodeAction = this.dataKernel.DataAspect.GetRelationAccessor("torneTec_EIF_Opcode_Action_Prepare");
            // Only relApplication and relDelete come from the management layer, and both need
            // Handle to reach the two accesses.
            this.relApplication = this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_Application", this.Handle);
            this.relDelete = this.dataManagement.DataAspect.GetRelationAccessor("torneTec_EIF_GUIHandler_Delete", this.Handle);
        }

        #endregion

        #region Data accessors

        /// <summary>
        /// The data accessor for the BaseSystemName
        /// </summary>
        private IDataAccessor<string> datBaseSystemName;
        /// <summary>
        /// The data accessor for the CPUCrystalFrequency
        /// </summary>
        private IDataAccessor<uint> datCPUCrystalFrequency;
        /// <summary>
        /// The data accessor for the IsDeleted
        /// </summary>
        private IDataAccessor<Bool3> datIsDeleted;

        /// <summary>
        /// The data accessor for the IsDeleted client
        /// </summary>
        private IDataAccessor<bool> datIsDeletedClient;

        /// <summary>
        /// The data accessor for the Status
        /// </summary>
        private IDataAccessor<uint> datStatus;

        #endregion

        #region Relation accessors

        /// <summary>
        /// The relation accessor torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status
        /// </summary>
        private IRelationAccessor relCfgEntToStatus;

        /// <summary>
        /// The relation accessor torneTec_EIF_Cfg_StatusTodSPACE_EIF_ConfigurationEntitiesOrigInverse
        /// </summary>
        private IRelationAccessor relStatusToOrigCfgEntInv;

        /// <summary>
        /// The relation accessor torneTec_EIF_Opcode_Info
        /// </summary>
        private IRelationAccessor relOpcodeInfo;

        /// <summary>
        /// The relation accessor torneTec_EIF_Opcode_Format
        /// </summary>
        private IRelationAccessor relOpcodeFormat;

        /// <summary>
        /// The relation accessor torneTec_EIF_Opcode_Sequence_Info
        /// </summary>
        private IRelationAccessor relOpcodeSequenceInfo;

        /// <summary>
        /// The relation accessor torneTec_EIF_Opcode_Action_Prepare
        /// </summary>
        private IRelationAccessor relOpcodeAction;
        /// <summary>
        /// The relation accessor torneTec_EIF_Application
        /// </summary>
        private IRelationAccessor relApplication;
        /// <summary>
        /// The relation accessor torneTec_EIF_GUIHandler_Delete
        /// </summary>
        private IRelationAccessor relDelete;

        #endregion

        #region Other data members

        /// <summary>
        /// The dataKernel
        /// </summary>
        private Access dataKernel;
        /// <summary>
        /// The dataManagement
        /// </summary>
        private Access dataManagement;

        /// <summary>
        /// The container handle passed to the data management relation accessors.
        /// </summary>
        private Container Handle;

        #endregion
    }
}
