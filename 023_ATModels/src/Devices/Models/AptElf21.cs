namespace AT.Models.Devices.Models
{
  public enum AptElf21
  {
    Basic = 0,
  }
}
