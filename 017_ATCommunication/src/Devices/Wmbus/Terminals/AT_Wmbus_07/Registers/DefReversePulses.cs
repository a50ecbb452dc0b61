namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    public class DefReversePulses : AT_Wmbus_08.Registers.DefReversePulses
    {
        public DefReversePulses(decimal pulseWeight) : base(pulseWeight)
        { }

        ///<summary>Maximum possible value of a coded parameter.</summary>
        public override decimal MaxValue => CalculateValue(248);

        ///<summary>Minimum possible value of a coded parameter.</summary>
        public override decimal MinValue => CalculateValue(4);

        ///<summary>Default coded parameter value.</summary>
        public override decimal DefaultValue => CalculateValue(4);
    }
}
