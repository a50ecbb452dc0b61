namespace AT.Enums
{
    /// <summary>
    /// Predefiniowane wartości lit./imp na wejściu general purpose do licznika wody
    /// </summary>
    public enum WaterMeterPulseTypes
    {
        /// <summary>
        /// Numbers follow declaration order, not the pulse size; later sizes were added at the end.
        /// </summary>
        PULSE_1_L_PER_IMP,
        PULSE_2_5_L_PER_IMP,
        PULSE_10_L_PER_IMP,
        PULSE_25_L_PER_IMP,
        PULSE_100_L_PER_IMP,
        PULSE_250_L_PER_IMP,
        PULSE_1000_L_PER_IMP,
        PULSE_0_25_L_PER_IMP,
        PULSE_0_33_L_PER_IMP,
        PULSE_33_3_L_PER_IMP,
        PULSE_333_3_L_PER_IMP,
        PULSE_10000_L_PER_IMP,
        Undefined = 12,
    }
}
