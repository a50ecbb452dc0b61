namespace AT.Communication.Protocols.BT1
{
    /// <summary>
    /// The class contains methods needed for calculating Af command based on Pwm commands
    /// </summary>
    public class AfcCalculator
    {
        /// <summary>
        /// A read value of 0 gives 200. Each unit lowers the result by 9600000/32768/1000, which is
        /// about 0.293.
        /// </summary>
        public decimal CalculateAfc(short valueRead)
        {
            return (decimal)(((200000 - valueRead * 9600000d / 32768) / 1000));
        }
    }
}
