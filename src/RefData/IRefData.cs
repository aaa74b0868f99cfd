/*
 * Declares one contract: any implementing type exposes a parameterless Init method that returns
 * nothing.
 */
using FlatBuffers;

namespace RefData
{
    public interface IRefData
    {
        void Init();
    }
}
