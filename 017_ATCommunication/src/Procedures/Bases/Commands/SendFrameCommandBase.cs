/*
 * A command that sends a frame, built by the derived class, to a terminal device through the
 * communication handler. The frame is created on the first run and reused on later runs unless
 * alwaysCreateNewFrame asks for a fresh one each time. ExtractWmbusFrame gets a Wmbus Frame out of
 * a response, whether it arrives bare or inside a BT1 or APT_VERTI_1 answer.
 */
using System;
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Procedures.Bases.Commands
{
  internal abstract class SendFrameCommandBase : CommandBase
  {
    protected SendFrameCommandBase(TerminalDeviceBase terminalDevice, bool alwaysCreateNewFrame)
    {
      if (terminalDevice == null)
        throw new ArgumentNullException("terminalDevice");
      TerminalDevice = terminalDevice;
      _alwaysCreateNewFrame = alwaysCreateNewFrame;
    }

    internal override void OnRun(CommunicationHandlerBase communicationHandler, TimeSpan timeout)
    {
      if(communicationHandler == null)
        throw new ArgumentNullException("communicationHandler");
      
      // With the flag off, a repeated run sends the very frame object used before.
      if (_frame == null || _alwaysCreateNewFrame)
        _frame = CreateFrame(this.TerminalDevice);
      
      communicationHandler.RunRequest(this.TerminalDevice, _frame, timeout);
    }

    protected abstract FrameBase CreateFrame(TerminalDeviceBase terminalDevice);

    protected TerminalDeviceBase TerminalDevice { get; private set; }

    internal bool IsRetransmission { get; set; }

    protected Frame ExtractWmbusFrame(FrameBase frameBase)
    {
      Frame wmbusFrame;
      // The bare frame is checked first, then the two wrapper answer types. Any other frame,
      // including null, returns null.
      if ((wmbusFrame = (frameBase as Frame)) != null)
        return wmbusFrame;

      {
        Protocols.BT1.Commands.Answers.PsionCmdSaveReadRegT2 cmd;
        if ((cmd = (frameBase as Protocols.BT1.Frame)?.CommandData as Protocols.BT1.Commands.Answers.PsionCmdSaveReadRegT2) != null)
          return cmd.WmbusFrame;
      }

      {
        Protocols.APT_VERTI_1.Commands.Responses.SnifferResult cmd;
        if ((cmd = (frameBase as Protocols.APT_VERTI_1.Frame)?.CommandData as Protocols.APT_VERTI_1.Commands.Responses.SnifferResult) != null)
          return cmd.SniffedFrame.Frame;
      }

      return null;
    }

    private FrameBase _frame;
    private readonly bool _alwaysCreateNewFrame;
  }
}
