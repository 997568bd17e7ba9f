/*
 * Declares only enumerations, grouped as drop-down choices, with no behaviour of their own. Each
 * member takes its implicit integer value from its position, starting at 0, so inserting or
 * reordering members changes the number any integer cast sees.
 */
namespace Keysight.SA.FastPower
{
    #region Enums for drop down lists

    public enum IFSpecChoices
    {
        B40M,
        B25M,
        B10M,
        WideBandIF,
    }

    /// <summary>
    /// Lists the same members in the same order as IFSpecChoices, so converting between the two
    /// through int maps each value to the same-named member only while the two lists stay in step.
    /// </summary>
    public enum IFTypeChoices
    {
        B40M,
        B25M,
        B10M,
        WideBandIF,
    }

    public enum DetectorTypeChoices 
    { 
        RmsAverage, 
        Peak 
    };

    public enum SignalInputChoices
    {
        FpMainRf,
        Fp50MHzCW,
        Fp322pt5MHzCOMB,
        Fp4800MHzCW,
        FpExternalIF,
        FpUnPreSelected,
        ECal50MHzCW,
        Fp4800MHzComb,
        FpWideBandNoiseSource,
        Fp22pt5MHzCOMB,
        RfInput1,
        RFInputOutput1,
        RFInputOutput2,
        FpSecondaryRf,
        FpMainRfPort2,
    };

    public enum LOModeChoices
    {
        SLN,
        SLW,
        DLN,
        DLW, 
        SLM,
        LNW,
        FLL,
        WBW,
        WBM,
        XO,
        CIA,
    }

    public enum ResolutionBWModeChoices
    {
        BestSpeed,
        Narrowest,
        Explicit,
    }

    public enum MeasurementMethodChoices
    {
        HardwareFFT,
        PowerAccumulation,
        SoftwareFFT,
    }

    public enum FilterTypeChoices
    {
        IBW,
        RRC,
    }

    public enum FrequencyReferenceSourceChoices
    {
        InternalFrequencyReference,
        ExternalFrequencyReference,
        AutoExternalFrequencyReference,
        ExternalPulseFrequencyReference,
    }

    public enum FunctionChoices
    {
        BandPower,
        BandDensity,
        PeakPower,
        PeakFrequency,
        XdBBandwidth,
        OccupiedBandwidth,
    }

    public enum PreAmpModeChoices
    {
        /// <summary>
        /// Off is 0, the default value, so an unset PreAmpModeChoices reads as Off; likewise Free
        /// in TriggerSourceChoices.
        /// </summary>
        Off,
        Low,
        Full,
    }

    public enum TriggerSlopeChoices
    {
        Positive,
        Negative,
    }

    public enum TriggerSourceChoices
    {
        Free,
        Ext1, // External 1
        Ext2, // External 2
    }

    #endregion

}
