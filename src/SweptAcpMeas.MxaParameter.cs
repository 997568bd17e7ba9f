/*
 * Reports whether a parameter must be written to the hardware again: either it is flagged, or its
 * current value differs from the last one written.
 */
namespace Keysight.SA.FastPower
{
    public partial class SweptAcpMeas
    {
        private partial class MxaParameter<T>
        {
            public bool NeedsApply()
            {
                if (m_needsApply ||
                    m_getFunc().CompareTo(m_LastValueWrittenToHardware) != 0)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
