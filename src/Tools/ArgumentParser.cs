using System;
using System.Collections;

namespace torneTec.EIF.Tools
{
    /// <summary>
    /// Matches generator argument lists against parameter schemas.
    /// </summary>
    public static class ArgumentParser
    {
        /// <summary>
        /// Returns the index of the first schema that the arguments fit: the same count, and each
        /// element an instance of the type at its place. Returns -1 when no schema fits.
        /// </summary>
        public static int CheckArgumentSchema(IList args, Type[][] schemas)
        {
            if (args == null || args.Count == 0)
            {
                return -1;
            }
            for (int s = 0; s < schemas.Length; s++)
            {
                bool fits = schemas[s].Length == args.Count;
                for (int i = 0; fits && i < args.Count; i++)
                {
                    fits = schemas[s][i].IsInstanceOfType(args[i]);
                }
                if (fits)
                {
                    return s;
                }
            }
            return -1;
        }
    }
}
