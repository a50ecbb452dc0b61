namespace Torroza.Models.Routes
{
    /// <summary>
    /// One node per address level; Street has no slot here, though AddressNodeTypes has it.
    /// </summary>
    public interface IAddress
    {
        IAddressNode Group { get; set; }

        IAddressNode Building { get; set; }

        IAddressNode Staircase { get; set; }

        IAddressNode Local { get; set; }
    }
}
