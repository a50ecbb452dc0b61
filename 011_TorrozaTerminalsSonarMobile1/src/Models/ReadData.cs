/*
 * Wraps a single IRead as IReadData and rejects a null read at construction.
 */
namespace Torroza.Terminals.SonarMobile1.Models
{
    using System;

    using Torroza.Models.Reads;

    public class ReadData : IReadData
    {
        public IRead Read { get; set; }

        public ReadData(IRead read)
        {
            Read = read ?? throw new ArgumentNullException(nameof(read));
        }
    }
}
