/*
 * Codes use only bits 4–5, so OR-ing one with a DataFields code, e.g. 0x02 | 0x10, gives 0x12.
 */
namespace WmbusStandard.Parameters
{
	public enum FunctionFields
	{ 	
	 	INSTANTANEOUS_VALUE = 0x00,
	 	MAXIMUM_VALUE = 0x10,	 
		MINIMUM_VALUE = 0x20,	    
	    VALUE_DURING_ERR_STATE = 0x30
	}
}
