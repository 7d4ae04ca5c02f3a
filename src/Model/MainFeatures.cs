namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// Is used to check wether a sound is available, based on the features in the simulator
    /// as SourceStateId + SoundId, or directly as FeatureId
    /// </summary>
    public enum MainFeatures
    {
        /// <summary>
        /// Values are implicit and positional, from Rhythm 0 to DifficultAirway 38. Features may be
        /// checked directly by FeatureId, so add members only at the end.
        /// </summary>
        Rhythm,
        HR,
        SpO2,
        Cyanosis,
        RR,
        BP,
        Temp,
        TransitionTime,
        Pacing,
        HeartSound,
        Pulse,
        Korotkoff,
        AirwayObstruction,
        PulmonaryResistance,
        LungSound,
        LungSoundExtra,
        LungSoundPresets,
        ChestRise,
        BreathingPattern,
        ExhaleCO2,
        BowelSound,
        MuscleTone,
        VocalSound,
        AllNormal,
        TongueEdema,
        StomachDistension,
        Seizure,
        Compressor,
        SilencePulses,
        TongueFallback,
        CyanosisThreshold,
        Pneumothorax,
        CapillaryRefill,
        Eyes,
        Fontanelle,
        EnlargedLiver,
        LungCompliance,
        OpeningBreathsCount,
        DifficultAirway
    }

    /// <summary>
    /// Explicit levels from Normal 0 to Max 2.
    /// </summary>
    public enum TongueEdemaValues
    {
        Normal = 0,
        Medium = 1,
        Max = 2
    }
}
