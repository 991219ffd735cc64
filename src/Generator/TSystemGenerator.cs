using System;
using System.Collections;
using System.Collections.Generic;
using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data.Management;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using TorneTec.Hbc.Data.Helpers.Generator;
using torneTec.EIF.Tools;
using torneTec.EIF.Dataobject.Definitions.TSystem;

namespace torneTec.EIF.Datamanager.TSystem.Generator
{
    #region TSystem generator

    /// <summary>
    /// This generator generates TSystem
    /// </summary>
    [Generator("torneTec_EIF_TSystem")]
    #endregion
    public class TSystemGenerator : GeneratorBase<IObjectBase>
    {
        #region constructor
        
        /// <summary>
        /// Constructor of the generator
        /// </summary>
        /// <param name="dataKernel" type="TorneTec.Hbc.Data.Access">
        /// <para>Data access used by the data kernel</para>
        /// </param>
        /// <param name="parent" type="TorneTec.Hbc.Data.IObjectBase">
        /// <para>Needed parent.</para>
        /// </param>
        /// <param name="follower" type="TorneTec.Hbc.Data.IObjectBase">
        /// <para>The follower.</para>
        /// </param>
        public TSystemGenerator(Access dataKernel,
                                             IObjectBase parent,
                                             IObjectBase follower)
        {
            // Get all needed accessors
            this.dataKernel = dataKernel;
            this.follower = follower;
            this.parent = parent;
            this.InitAccessors();
        }

        
        /// <summary>
        /// Initializes the data accessors that are needed for data generation.
        /// </summary>
        private void InitAccessors()
        {
              this.datName = this.dataKernel.DataAspect.GetDataAccessor<string>("Name"); 
              this.datVersion = this.dataKernel.DataAspect.GetDataAccessor<string>("Version"); 
              this.datBaseSystemName = this.dataKernel.DataAspect.GetDataAccessor<string>("BaseSystemName"); 
              this.datCPUCrystalFrequency = this.dataKernel.DataAspect.GetDataAccessor<uint>("CPUCrystalFrequency"); 
              this.datFlags = this.dataKernel.DataAspect.GetDataAccessor<uint>("Flags"); 
        
            // This fetches the kernel generator registered under the same name, and Generate1
            // creates the raw object through it.
            this.gen = this.dataKernel.DataAspect.GetGenerator<IObjectBase>("torneTec_EIF_TSystem");
        }

        /// <summary>
        /// Constructor used to generate temporary objects used for search.
        /// </summary>
        /// <param name="initInfo" type="TorneTec.Hbc.Data.Management.IInitializationInfo">
        /// <para>Initialization information</para>
        /// </param>
        public TSystemGenerator(IInitializationInfo initInfo)
        {
            // Get all needed accessors
            this.dataKernel = initInfo.BaseAccess;
            // The search constructor leaves parent and follower null.
            this.InitAccessors();
        }
        #endregion
        
        #region Generator methods

        /// <summary>
        /// One schema only, so the parser can return position 0 or signal no match; the fifth entry
        /// takes the Flags enum, not a raw uint.
        /// </summary>
        static TSystemGenerator()
        {
             ParameterSets = new Type[1][]
                            {
                                 new Type[]
                                {
                                        typeof(System.String), 
                                        typeof(System.String), 
                                        typeof(System.String), 
                                        typeof(System.UInt32), 
                                        typeof(Flags)
                                }, 
                            };
        }
        
        /// <summary>
        /// Generates TSystem
        /// </summary>
        /// <param name="args" type="IList">
        /// <para>Argument list</para>
        /// </param>
        public IObjectBase Generate1(IList args)
        {
             // These defaults apply only when the arguments do not match the schema; on a match
             // every value is overwritten from args.
             IObjectBase newObj = null;
             bool setValues = false;
             string name = ""; 
             string version = ""; 
             string baseSystemName = ""; 
             // The crystal frequency defaults to 20000000, that is 20 MHz, and is written even
             // when no arguments are given.
             uint cpuCrystalFrequency = 20000000; 
             uint flags = 0; 

             // Any result other than 0, for example from an empty or null-free but mistyped list,
             // leaves the defaults in place.
             int argPos = ArgumentParser.CheckArgumentSchema(args, ParameterSets);
             if (argPos == 0)
             {
                  name = (System.String)args[0]; 
                  version = (System.String)args[1]; 
                  baseSystemName = (System.String)args[2]; 
                  cpuCrystalFrequency = (System.UInt32)args[3]; 
                  // The enum is unboxed as Flags first and then converted, because unboxing a
                  // boxed Flags straight to uint would throw InvalidCastException.
                  flags = (uint)(Flags)args[4]; 

                  setValues = true;
             }
             // The object is created before any value is set, so each SetValue below targets the
             // new kernel object.
             newObj = this.gen.Generate();
            
             if (setValues)
             {
                  this.datName.SetValue(newObj, name); 
                  this.datVersion.SetValue(newObj, version); 
                  this.datBaseSystemName.SetValue(newObj, baseSystemName); 
                  this.datCPUCrystalFrequency.SetValue(newObj, cpuCrystalFrequency); 
                  this.datFlags.SetValue(newObj, flags); 
             }
             else
             {
                  // Without matching arguments only the frequency is stored, and name, version,
                  // base system name and flags stay at whatever the kernel gives a new object.
                  this.datCPUCrystalFrequency.SetValue(newObj, cpuCrystalFrequency); 
             }
             return newObj;
        }

        #endregion

        #region Multiple data generation

        /// <summary>
        /// Concrete generator for generating multiple TSystem
        /// </summary>
        /// <param name="n" type="System.Int32">
        /// <para>Number of generated objects</para>
        /// </param>
        /// <param name="args" type="System.Collections.IList">
        /// <para>The argument list</para>
        /// </param>
        public override IEnumerable<IObjectBase> GenerateMultiple1(int n, IList args)
        {
            // Each object is generated separately with the same args; n of 0 or less yields an
            // empty list.
            List<IObjectBase> list = new List<IObjectBase>();
            for (int i=0; i < n; i++)
            {
                 list.Add(this.Generate1(args));
            }
            return list;
        }

        #endregion
        
        #region ToString method

        /// <summary>
        /// Returns a string representation for this object.
        /// </summary>
        /// <returns>Class name</returns>
        public override string ToString()
        {
            return "torneTec_EIF_TSystem";
        }

        #endregion
        
        #region data variables

        /// <summary>
        /// The Name accessor
        /// </summary>
        private IDataAccessor<string> datName;
        /// <summary>
        /// The Version accessor
        /// </summary>
        private IDataAccessor<string> datVersion;
        /// <summary>
        /// The BaseSystemName accessor
        /// </summary>
        private IDataAccessor<string> datBaseSystemName;
        /// <summary>
        /// The CPUCrystalFrequency accessor
        /// </summary>
        private IDataAccessor<uint> datCPUCrystalFrequency;
        /// <summary>
        /// The Flags accessor
        /// </summary>
        private IDataAccessor<uint> datFlags;

        #endregion
        
        #region general variables

        /// <summary>
        /// Reference to the generator
        /// </summary>
        private IGenerator<IObjectBase> gen;

        /// <summary>
        /// The data kernel
        /// </summary>
        private Access dataKernel;

        /// <summary>
        /// The follower to use.
        /// </summary>
        private IObjectBase follower;

        /// <summary>
        /// The parent to use.
        /// </summary>
        private IObjectBase parent;
        
        /// <summary>
        /// Describe parameter schemas for the generator argument lists
        /// </summary>
        private static Type[][] ParameterSets;

        #endregion

    }
}
