/*
 * Lists meter kinds with implicit values, Heat 0 through HeatCostAllocator 4.
 */
namespace Torroza.Terminal.Android.Enum
{
	public enum MeterTypes
	{
		Heat,
		Gas,
		Water,
		Energy,
		HeatCostAllocator
	}
}
