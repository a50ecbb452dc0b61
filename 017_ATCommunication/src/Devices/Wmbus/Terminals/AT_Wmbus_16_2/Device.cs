/*
 * Defines a wireless M-Bus terminal that reuses all behaviour of the AT_Wmbus_16_1 device and
 * changes only how it identifies itself. It reports its own device type, narrows the Model
 * property and the list of available models to the AtWmbus162 enumeration, and has every
 * constructor forward to the matching base constructor before setting the default model 物理地址16BCD.
 */
using System;
using System.Linq;
using AT;
using AT.Communication.Interfaces;
using AT.Communication.Ports.EthernetTcpIp;
using AT.Communication.Ports.SerialRs232;
using AT.Communication.Protocols.Wireless_mBus;
using AT.Communication.Protocols.Wireless_mBus.LongFrames.Application_Layer.BackDataFrames.ff_DlmsSnrm;
using AT.Communication.Protocols.Wireless_mBus.LongFrames.Application_Layer.BackDataFrames.ff_DlmsUa;
using AT.Communication.Protocols.Wireless_mBus.LongFrames.Application_Layer.BackDataFrames.ff_Token;
using AT.Communication.Protocols.Wireless_mBus.ShortFrames.Communication_Mode.Synchronous_Mode.Repeater.RepeatTrigger.SendRepeatReply.AfterEffectiveReceive;
using AT.Communication.Protocols.Wireless_mBus.ShortFrames.Communication_Mode.Synchronous_Mode.Repeater.StartRepeatMode;
using AT.Communication.Protocols.Wireless_mBus.ShortFrames.Device_AddressTable_Control.ff_RelayMaster.DelRelayMasterAssignment;
using AT.Communication.Protocols.Wireless_mBus.ShortFrames.Radio_Repeater_Testreading.TestVerifyRepeater;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_2
{
  /// <summary>
  /// 采集数据发射器
  /// </summary>
  public class Device : Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Device
  {
    /// <summary>
    /// 设备冠名
    /// </summary>
    public override global::AT.Models.Devices.Types Type
    {
      get
      {
        // Because this is an override, it is returned even when the object is reached through a
        // base-class reference.
        return global::AT.Models.Devices.Types.AT_Wmbus_16_2;
      }
    }

    /// <summary>
    /// 设备类型
    /// </summary>
    public new global::AT.Models.Devices.Models.AtWmbus162 Model
    {
      get
      {
        // The cast works because every constructor here stores an AtWmbus162 value. Since Model is
        // hidden with new rather than overridden, callers holding a base-typed reference bypass
        // this property.
        return (global::AT.Models.Devices.Models.AtWmbus162)base.Model;
      }
      set
      {
        // Writes through to the base property, so the base class and this class share one stored
        // model value.
        base.Model = value;
      }
    }
    /// <summary>
    /// 设备支持的型号
    /// </summary>
    /// <returns>设备支持的所有型号</returns>
    public new global::AT.Models.Devices.Models.AtWmbus162[] GetAvailableModels()
    {
      // Hides the base method, so callers typed as the base class get the base model list instead
      // of this one.
      return Utils.EnumExtensionT<global::AT.Models.Devices.Models.AtWmbus162>.GetAvailableValues().ToArray();
    }

    #region 构造
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="timeSynchronizationThreshold">时间同步阈值</param>
    /// <param name="cryptoEngine">加密引擎</param>
    /// <param name="cryptographicKey">密钥</param>
    public Device(TimeSpan timeSynchronizationThreshold,
      Prototypes.CryptoEngineBase cryptoEngine, byte[] cryptographicKey) :
      base(timeSynchronizationThreshold,
        cryptoEngine, cryptographicKey)
    {
      // Runs after the base constructor, so it replaces any model the base may have set.
      this.Model = global::AT.Models.Devices.Models.AtWmbus162.物理地址16BCD;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="cryptoEngine">加密引擎</param>
    /// <param name="cryptographicKey">密钥</param>
    public Device(Prototypes.CryptoEngineBase cryptoEngine,
      byte[] cryptographicKey) :
      base(cryptoEngine, cryptographicKey)
    {
      this.Model = global::AT.Models.Devices.Models.AtWmbus162.物理地址16BCD;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="timeSynchronizationThreshold">时间同步阈值，为null时将不进行时间同步</param>
    /// <param name="cryptoEngine">加密引擎</param>
    /// <param name="cryptographicKey">密钥</param>
    public Device(TimeSpan? timeSynchronizationThreshold,
      Prototypes.CryptoEngineBase cryptoEngine, byte[] cryptographicKey) :
      base(timeSynchronizationThreshold,
        cryptoEngine, cryptographicKey)
    {
      this.Model = global::AT.Models.Devices.Models.AtWmbus162.物理地址16BCD;
    }
    #endregion
  }
}
