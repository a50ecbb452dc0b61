/*
 * Long-backed bit flags that choose which configuration items to select, one bit per item. Values
 * combine with bitwise OR, so SettingsNumber | Volume is 0x41.
 */
namespace AT.Communication.Devices.MiveTro.Enums
{
    /// <summary>
    /// Flags makes ToString list the set names, for example "SettingsNumber, Volume" for 0x41; no
    /// member stands for zero.
    /// </summary>
    [System.Flags]
    public enum ConfigurationDataSelectionSettings:long
    {
        /// <summary>
        /// The 36 members take bits 0 through 35 in declaration order, so selecting every item
        /// gives 0xFFFFFFFFF.
        /// </summary>
        SettingsNumber 						    = 0x0000000000000001,
        MeasurementDeviceFactoryNumber 		    = 0x0000000000000002,	
        CommunicationDeviceFactoryNumber 		= 0x0000000000000004,	        
        CustomerNumber 				            = 0x0000000000000008,	
        CustomerLocation 				        = 0x0000000000000010,
        WaterMeterModel						    = 0x0000000000000020,	
        Volume 							        = 0x0000000000000040,
        WaterMeter 							    = 0x0000000000000080,
        WorkMode 							    = 0x0000000000000100,
        RadioExploitationProfile 				= 0x0000000000000200,
        RadioFactoryProfile 					= 0x0000000000000400,
        RadioFastAccess 						= 0x0000000000000800,	
        ControlStateConfiguration 			    = 0x0000000000001000,
        TransmissionSettings 				    = 0x0000000000002000,
        Schedule 						 		= 0x0000000000004000,
        Mbus 							        = 0x0000000000008000,
        Apa 							        = 0x0000000000010000,
        ApaDiagnostic 						    = 0x0000000000020000,
        ApaEvents 							    = 0x0000000000040000,
        AesKey 							        = 0x0000000000080000,
        ProfileDay 							    = 0x0000000000100000,
        ProfileSize 							= 0x0000000000200000,
        EventReset 							    = 0x0000000000400000,	       
        StrongLightingThreshold 				= 0x0000000000800000,
        NoFlowThreshold 						= 0x0000000001000000,
        MinFlowThreshold 						= 0x0000000002000000,
        MaxFlowThreshold 						= 0x0000000004000000,
        ReverseFlowThreshold 					= 0x0000000008000000,
        WaterLeakageThreshold 				= 0x0000000010000000,
        LowBatteryVoltageThreshold 			= 0x0000000020000000,
        WorkingTimeExceedBatteryLifeThreshold = 0x0000000040000000,
        BatteryPowerOverflowThreshold 		= 0x0000000080000000,
        /// <summary>
        /// From here on the bits are 32 to 35, which lie outside the 32-bit range and need the long
        /// base type.
        /// </summary>
        AccessErrorThreshold 					= 0x0000000100000000,	
        Autoreset 							    = 0x0000000200000000,
        LegalizationDate 						= 0x0000000400000000,
        Time 						            = 0x0000000800000000,        
    }
}
