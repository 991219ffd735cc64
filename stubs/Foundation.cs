// Stand-in for the host framework's common types (torneTec.Common.Foundation), which cannot be had.
namespace torneTec.Common.Foundation.FundamentalTypes
{
    /// <summary>A three-state bool; the default, which an unset value has, is neither true nor false.</summary>
    public readonly struct Bool3
    {
        public static readonly Bool3 True = new Bool3(1), False = new Bool3(2);

        private readonly int state;

        private Bool3(int state) { this.state = state; }

        public bool IsTrue => this.state == 1;
    }
}

namespace torneTec.Common.Foundation.BasicDataStructures.Sequence
{
}

namespace torneTec.Common.Foundation.BasicDataStructures.Forest
{
}

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
}
