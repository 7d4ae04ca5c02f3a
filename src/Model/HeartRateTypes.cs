namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// Members take implicit values 0 to 4, so inserting one shifts later values.
    /// </summary>
    public enum HeartRateTypes
    {
        RATE_VARIABLE,		// HR changes gradual
        RATE_FIXED,			// HR changes instant
        RATE_STEPS,			// Not anymore! Now repeats Variable rates, as was in < 1.7 
        RATE_RATIOS,		// AVblocks!
        RATE_AMPLITUDE		// Amplitude relative to other waves
    };
}
