// Does the host's part on the stand-in of stubs/: makes the kernel and data management, builds the
// plug-in's classes over them as the framework would, and sets each job going once.
using System;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.EIF.Dataobject.Definitions.TSystem;
using torneTec.EIF.Datamanager.TSystem.Generator;
using torneTec.EIF.Datamanager.TSystem.Relation;
using TSystemSet = torneTec.EIF.Datamanager.TSystem.Entities.TSystem;

// The kernel and data management each get their own Access, whose DataAspect keeps values per
// name, so the same name read through each reaches different stores.
var kernel = new Access();
var management = new Access();
// The kernel becomes BaseAccess and management becomes Access; swapping them would put plug-in
// data in the other store.
var initInfo = new InitializationInfo(kernel, management);
var generator = new TSystemGenerator(kernel, null, null);
var searchGenerator = new TSystemGenerator(initInfo);
var tsystem = new TSystemSet(initInfo);
var relation = Relations.TSystemRelation(initInfo, null);
var inverseRelation = Relations.TSystemInverseRelation(initInfo, null);

// GetGenerator ignores the name here; each call gives a new, distinct object.
IObjectBase NewObject() => kernel.DataAspect.GetGenerator<IObjectBase>("Object").Generate();
// An unset value reads as its default, so a missing string shows empty and a missing uint shows 0.
string Show(IObjectBase sys) => string.Join(", ", new[] { "Name", "Version", "BaseSystemName" }.Select(n => $"{n}={kernel.DataAspect.GetDataAccessor<string>(n).GetValue(sys)}"))
    + $", CPUCrystalFrequency={kernel.DataAspect.GetDataAccessor<uint>("CPUCrystalFrequency").GetValue(sys)}, Flags={kernel.DataAspect.GetDataAccessor<uint>("Flags").GetValue(sys)}";

// The order is name, version, base system name, frequency as a uint (the u suffix matters: the
// tests treat a plain int as not fitting), and flags.
var first = generator.Generate1(new object[] { "Controller", "1.2", "ARM", 16000000u, (Flags)1 });
var second = searchGenerator.GenerateMultiple1(1, new object[] { "Sensor", "0.9", "AVR", 8000000u, (Flags)2 }).Single();
// Two items fit no argument order; the tests expect such a call to store only a frequency of
// 20000000, so Name and the rest show empty or 0.
var unfit = generator.Generate1(new object[] { "Broken", 42 });
Console.WriteLine($"Generated: {Show(first)}");
Console.WriteLine($"Generated: {Show(second)}");
Console.WriteLine($"Generated from arguments that don't fit: {Show(unfit)}");

var owner = NewObject();
var entities = NewObject();
// Links owner → entities → systems forward, and first → entities → owner backward; second has no
// backward link.
kernel.DataAspect.GetRelationAccessor("torneTec_EIF_TSystemEntities").Add(owner, entities);
kernel.DataAspect.GetRelationAccessor("torneTec_EIF_TSystem").Add(entities, first);
kernel.DataAspect.GetRelationAccessor("torneTec_EIF_TSystem").Add(entities, second);
kernel.DataAspect.GetRelationAccessor("torneTec_EIF_TSystemInverse").Add(first, entities);
kernel.DataAspect.GetRelationAccessor("torneTec_EIF_TSystemEntitiesInverse").Add(entities, owner);
// Lists the names of the relation's children of owner.
string Names(IRelationAccessor rel) => string.Join(", ", rel.Children(owner).Select(s => kernel.DataAspect.GetDataAccessor<string>("Name").GetValue(s)));
Console.WriteLine($"torneTec_EIF_TSystem lists: {Names(relation)}");
Console.WriteLine($"torneTec_EIF_TSystemInverse leads from Controller back to its owner: {inverseRelation.Children(first).Single() == owner}");

// The tests expect this write to be refused, so the value read before and after stays the same.
var baseSystemName = tsystem.BaseSystemName(null);
Console.WriteLine($"BaseSystemName: {baseSystemName.GetValue(first)}; write accepted: {baseSystemName.SetValue(first, "x86").Succeeded}; now: {baseSystemName.GetValue(first)}");
var frequency = tsystem.CPUCrystalFrequency(null);
frequency.SetValue(first, 24000000u);
Console.WriteLine($"CPUCrystalFrequency written and read back: {frequency.GetValue(first)}");

var app = NewObject();
var opcode = NewObject();
var cfgStatus = NewObject();
// These links give the delete something to reach: the application and its delete relation in
// management, and an opcode and a configuration status child in the kernel.
management.DataAspect.GetRelationAccessor("torneTec_EIF_Application").Add(first, app);
management.DataAspect.GetRelationAccessor("torneTec_EIF_GUIHandler_Delete").Add(app, first);
kernel.DataAspect.GetRelationAccessor("torneTec_EIF_Opcode_Info").Add(first, opcode);
kernel.DataAspect.GetRelationAccessor("torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status").Add(first, cfgStatus);
var isDeleted = tsystem.IsDeleted();
// The same name is read from management as bool for the opcode child and from the kernel as Bool3
// for the configuration status, where the tests expect the delete to show.
var opcodeDeleted = management.DataAspect.GetDataAccessor<bool>("IsDeleted");
var cfgDeleted = kernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted");
isDeleted.SetValue(first, true);
Console.WriteLine($"Deleted: system {isDeleted.GetValue(first)}, opcode child {opcodeDeleted.GetValue(opcode)}, configuration status {cfgDeleted.GetValue(cfgStatus).IsTrue}, still in the application's delete relation: {management.DataAspect.GetRelationAccessor("torneTec_EIF_GUIHandler_Delete").Children(app).Any()}");
// The tests expect an undelete to clear only the system, so the opcode child still reads as
// deleted.
isDeleted.SetValue(first, false);
Console.WriteLine($"Undeleted: system {isDeleted.GetValue(first)}, opcode child {opcodeDeleted.GetValue(opcode)}");
