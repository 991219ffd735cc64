/*
 * Tests the TSystem plug-in classes (generator, property set and relations) against the in-memory
 * kernel and data management, reading results back by name straight from the kernel or management
 * DataAspect. xUnit builds a new instance of the class for every test, so each test starts with
 * empty stores and its own initInfo. Objects are linked by hand through named relations before the
 * plug-in is asked, and each assertion then checks what landed in which store.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Management;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.EIF.Dataobject.Definitions.TSystem;
using torneTec.EIF.Datamanager.TSystem.Generator;
using torneTec.EIF.Datamanager.TSystem.Relation;
using Xunit;
using TSystemSet = torneTec.EIF.Datamanager.TSystem.Entities.TSystem;

namespace torneTec.EIF.Datamanager.TSystem.Tests
{
    public class TSystemTests
    {
        /// <summary>
        /// kernel and management are separate Access objects, so the same value name, such as
        /// IsDeleted, reaches different data in each.
        /// </summary>
        private readonly Access kernel = new Access();
        private readonly Access management = new Access();
        private readonly IInitializationInfo initInfo;

        public TSystemTests()
        {
            this.initInfo = new InitializationInfo(this.kernel, this.management);
        }

        /// <summary>
        /// Reads the raw stored value, bypassing TSystemSet, to see what a write really stored; an
        /// unset value reads as default(T).
        /// </summary>
        private T Kernel<T>(string name, IObjectBase obj) => this.kernel.DataAspect.GetDataAccessor<T>(name).GetValue(obj);

        private IRelationAccessor KernelRelation(string name) => this.kernel.DataAspect.GetRelationAccessor(name);

        /// <summary>
        /// GetGenerator ignores its name here; every call yields a new, distinct object.
        /// </summary>
        private IObjectBase NewObject() => this.kernel.DataAspect.GetGenerator<IObjectBase>("Other").Generate();

        /// <summary>
        /// These arguments match the order name, version, base system name, frequency as uint,
        /// flags; (Flags)5 is expected back as the uint 5.
        /// </summary>
        private IObjectBase NewSystem() => new TSystemGenerator(this.kernel, null, null).Generate1(new object[] { "S1", "1.0", "Base", 8000000u, (Flags)5 });

        [Fact]
        public void Generate1StoresEveryArgumentOnTheKernelObject()
        {
            var sys = this.NewSystem();

            Assert.Equal("S1", this.Kernel<string>("Name", sys));
            Assert.Equal("1.0", this.Kernel<string>("Version", sys));
            Assert.Equal("Base", this.Kernel<string>("BaseSystemName", sys));
            Assert.Equal(8000000u, this.Kernel<uint>("CPUCrystalFrequency", sys));
            Assert.Equal(5u, this.Kernel<uint>("Flags", sys));
        }

        /// <summary>
        /// Each row is one argument list for the theory, and each breaks the fit in one way: a null
        /// list, an empty list, four items, a null where the version string goes
        /// (Type.IsInstanceOfType is false for null), and an int 8000000 where a uint goes.
        /// </summary>
        public static IEnumerable<object[]> ArgumentsThatDoNotFit => new[]
        {
            new object[] { null },
            new object[] { new object[0] },
            new object[] { new object[] { "S1", "1.0", "Base", 8000000u } },
            new object[] { new object[] { "S1", null, "Base", 8000000u, (Flags)5 } },
            new object[] { new object[] { "S1", "1.0", "Base", 8000000, (Flags)5 } },
        };

        /// <summary>
        /// Generation is not expected to fail on such input: the object is still made, with only
        /// the frequency 20000000 stored and no name or flags.
        /// </summary>
        [Theory]
        [MemberData(nameof(ArgumentsThatDoNotFit))]
        public void Generate1WithArgumentsThatDoNotFitStoresOnlyTheDefaultFrequency(object[] args)
        {
            var sys = new TSystemGenerator(this.kernel, null, null).Generate1(args);

            Assert.Equal(20000000u, this.Kernel<uint>("CPUCrystalFrequency", sys));
            Assert.Null(this.Kernel<string>("Name", sys));
            // Flags was never written, so the accessor's default 0 comes back.
            Assert.Equal(0u, this.Kernel<uint>("Flags", sys));
        }

        [Fact]
        public void SearchGeneratorGeneratesMultipleObjects()
        {
            // Distinct().Count() of 2 proves that two separate objects came back, not one object
            // returned twice.
            var systems = new TSystemGenerator(this.initInfo).GenerateMultiple1(2, new object[] { "S2", "2.0", "Base", 1u, (Flags)0 }).ToList();

            Assert.Equal(2, systems.Distinct().Count());
            Assert.All(systems, sys => Assert.Equal("S2", this.Kernel<string>("Name", sys)));
        }

        [Fact]
        public void BaseSystemNameIsReadOnlyAndCPUCrystalFrequencyIsWritable()
        {
            var sys = this.NewSystem();
            var set = new TSystemSet(this.initInfo);

            // The read passes through to the kernel value, the write is refused, and the kernel
            // value is still "Base", so a refused write stores nothing.
            Assert.Equal("Base", set.BaseSystemName(null).GetValue(sys));
            Assert.False(set.BaseSystemName(null).SetValue(sys, "Other").Succeeded);
            Assert.Equal("Base", this.Kernel<string>("BaseSystemName", sys));

            // Unlike BaseSystemName, this write succeeds and lands in the kernel store under
            // CPUCrystalFrequency.
            Assert.True(set.CPUCrystalFrequency(null).SetValue(sys, 16000000u).Succeeded);
            Assert.Equal(16000000u, set.CPUCrystalFrequency(null).GetValue(sys));
            Assert.Equal(16000000u, this.Kernel<uint>("CPUCrystalFrequency", sys));
        }

        [Fact]
        public void OnlyAnExplicitTrueReadsAsDeleted()
        {
            var sys = this.NewSystem();
            var isDeleted = new TSystemSet(this.initInfo).IsDeleted();

            // Before any write the kernel Bool3 is default, which is neither True nor False; it
            // and Bool3.False both read as false, and only Bool3.True reads as true.
            Assert.False(isDeleted.GetValue(sys));
            this.kernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted").SetValue(sys, Bool3.False);
            Assert.False(isDeleted.GetValue(sys));
            this.kernel.DataAspect.GetDataAccessor<Bool3>("IsDeleted").SetValue(sys, Bool3.True);
            Assert.True(isDeleted.GetValue(sys));
        }

        [Fact]
        public void DeleteCascadesToDependentsAndUndeleteClearsOnlyTheSystem()
        {
            var sys = this.NewSystem();
            var app = this.NewObject();
            var loadedStatus = this.NewObject();
            var cfgStatus = this.NewObject();
            this.management.DataAspect.GetRelationAccessor("torneTec_EIF_Application").Add(sys, app);
            var delete = this.management.DataAspect.GetRelationAccessor("torneTec_EIF_GUIHandler_Delete");
            delete.Add(app, sys);
            // ToList makes each of the four children and its link once, here; a lazy Select would
            // make fresh, unlinked objects each time Assert.All enumerated it.
            var children = new[] { "torneTec_EIF_Opcode_Info", "torneTec_EIF_Opcode_Format", "torneTec_EIF_Opcode_Sequence_Info", "torneTec_EIF_Opcode_Action_Prepare" }
                .Select(name => { var child = this.NewObject(); this.KernelRelation(name).Add(sys, child); return child; }).ToList();
            // loadedStatus is expected to get a kernel Status of 1 on delete, while cfgStatus gets
            // the kernel Bool3 IsDeleted.
            this.KernelRelation("torneTec_EIF_Cfg_StatusTodSPACE_EIF_ConfigurationEntitiesOrigInverse").Add(sys, loadedStatus);
            this.KernelRelation("torneTec_EIF_ConfigurationEntitiesTodSPACE_EIF_Cfg_Status").Add(sys, cfgStatus);
            var isDeleted = new TSystemSet(this.initInfo).IsDeleted();
            // The opcode children are expected to be marked in the management bool IsDeleted, not
            // in the kernel Bool3 one.
            var childDeleted = this.management.DataAspect.GetDataAccessor<bool>("IsDeleted");

            Assert.True(isDeleted.SetValue(sys, true).Succeeded);

            Assert.True(isDeleted.GetValue(sys));
            // Deleting removes the system from the application's delete relation, leaving app with
            // no children there.
            Assert.Empty(delete.Children(app));
            Assert.All(children, child => Assert.True(childDeleted.GetValue(child)));
            Assert.Equal(1u, this.Kernel<uint>("Status", loadedStatus));
            Assert.True(this.Kernel<Bool3>("IsDeleted", cfgStatus).IsTrue);

            // Undeleting writes an explicit Bool3.False on the system itself, rather than the
            // unset default, and leaves the children and the configuration status deleted.
            isDeleted.SetValue(sys, false);

            Assert.False(isDeleted.GetValue(sys));
            Assert.Equal(Bool3.False, this.Kernel<Bool3>("IsDeleted", sys));
            Assert.All(children, child => Assert.True(childDeleted.GetValue(child)));
            Assert.True(this.Kernel<Bool3>("IsDeleted", cfgStatus).IsTrue);
        }

        [Fact]
        public void SystemWithoutApplicationIsStillDeleted()
        {
            // No torneTec_EIF_Application link is made here; delete must still take effect without
            // an application.
            var sys = this.NewSystem();
            var isDeleted = new TSystemSet(this.initInfo).IsDeleted();

            isDeleted.SetValue(sys, true);

            Assert.True(isDeleted.GetValue(sys));
        }

        [Fact]
        public void RelationListsTheSystemsOfAnOwnerAndInverseRelationTheOwnerOfASystem()
        {
            var owner = this.NewObject();
            var entities = this.NewObject();
            var first = this.NewSystem();
            var second = this.NewSystem();
            // Builds owner → entities → systems in the forward relations, and first → entities →
            // owner in the inverse ones; second gets no inverse link.
            this.KernelRelation("torneTec_EIF_TSystemEntities").Add(owner, entities);
            this.KernelRelation("torneTec_EIF_TSystem").Add(entities, first);
            this.KernelRelation("torneTec_EIF_TSystem").Add(entities, second);
            this.KernelRelation("torneTec_EIF_TSystemInverse").Add(first, entities);
            this.KernelRelation("torneTec_EIF_TSystemEntitiesInverse").Add(entities, owner);

            // The expected order first, second is the order in which they were added to
            // torneTec_EIF_TSystem.
            Assert.Equal(new[] { first, second }, Relations.TSystemRelation(this.initInfo, null).Children(owner));
            Assert.Equal(new[] { owner }, Relations.TSystemInverseRelation(this.initInfo, null).Children(first));
        }
    }
}
