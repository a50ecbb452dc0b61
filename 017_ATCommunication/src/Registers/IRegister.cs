/*
 * Contract for a numbered register with a byte length that decodes raw bytes into a value. It
 * exposes the raw data, validation, read-only, read and error state, the registers it depends on,
 * and the parameters derived from it.
 */
namespace AT.Communication.Registers
{
    using System;
    using Models.Parameters;

    public interface IRegister : IDisposable
    {
        bool IsValidationTurnedOn { get; set; }

        bool IsEvent { get; }

        IRegister[] IsDependentOn { get; }

        Byte Number { get; }

        Byte Length { get; }

        bool Decode(Byte[] data);

        bool Decode(Byte[] data, int index);

        bool Decode(Byte[] data, bool isRead);

        bool IsReadOnly { get; }

        bool HasError { get; }

        bool IsRead { get; }

        Exception Error { get; }

        Byte[] Data { get; }

        ParameterBase[] GetParameters();

        Object ValueObject { get; }
    }

    /// <summary>
    /// Internal variant that adds Encoded and Decoded events.
    /// </summary>
    internal interface IDependentRegister : IRegister, IDisposable
    {
        event EventHandler Encoded;

        event EventHandler Decoded;
    }
}
