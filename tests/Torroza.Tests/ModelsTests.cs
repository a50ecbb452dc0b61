/*
 * Tests route and address-tree helpers, parameter creation from text, and the connect path of
 * EmptyTerminal. Address trees are built in memory through DatabaseTests.NewNode. The terminal
 * test installs a queue-based SynchronizationContext on the test thread, so events the terminal
 * sends through it run only when the test drains the queue. That lets the test check which thread
 * they run on.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AT.Models.Devices.Models;
using Torroza.Models.Routes;
using Torroza.Terminals;
using Xunit;
using Imported = Torroza.Import.Models;
using RouteLink = Torroza.Controls.RoutesManager.ViewModels.RouteAddressNode;
using DeviceTypes = AT.Models.Devices.Types;

namespace Torroza.Tests
{
    public class ModelsTests
    {
        /// <summary>
        /// Creates a node and hangs it under parent; with a null parent the node is a root, as a
        /// route's buildings are.
        /// </summary>
        static Imported.AddressNode Add(Imported.AddressNode parent, AddressNodeTypes type, string name)
        {
            var node = DatabaseTests.NewNode(name, type, parent);
            parent?.Childrens.Add(node);
            return node;
        }

        [Fact]
        public void RouteHelpersWalkTheAddressTreeAndMapDeviceModels()
        {
            var five = Add(null, AddressNodeTypes.Building, "5");
            var staircase = Add(five, AddressNodeTypes.Staircase, "I");
            var local = Add(staircase, AddressNodeTypes.Local, "12");
            var seven = Add(null, AddressNodeTypes.Building, "7");
            var route = new Imported.Route();
            route.Buildings.Add(new RouteLink(route, five, 1));
            route.Buildings.Add(new RouteLink(route, seven, 2));

            // Nodes come level by level: both buildings in route order, then the staircase, then
            // the local.
            Assert.Equal(new[] { "5", "7", "I", "12" }, route.GetAllAddressNodes().Select(n => n.Name));
            // A local's address is its building plus its own name, skipping the staircase; the
            // staircase alone gives only the building.
            Assert.Equal("5 12", local.GetAddressString());
            Assert.Equal("5", staircase.GetAddressString());
            Assert.Equal(Enum.GetValues(typeof(AtWmbus01)), ExtensionMethods.GetDeviceModelEnum(DeviceTypes.AtWmbus01));
        }

        [Fact]
        public void RouteHelpersRejectWhatTheyCannotMap()
        {
            // A route whose Buildings is null yields no nodes instead of throwing. A Group node
            // has no address string and Integra has no model enum, and both give
            // ApplicationException.
            Assert.Empty(new Imported.Route { Buildings = null }.GetAllAddressNodes());
            Assert.Throws<ApplicationException>(() => Add(null, AddressNodeTypes.Group, "g").GetAddressString());
            Assert.Throws<ApplicationException>(() => ExtensionMethods.GetDeviceModelEnum(DeviceTypes.Integra));
        }

        [Fact]
        public void ParameterCreatedFromTextKeepsItsTariffAndPrefix()
        {
            var numeric = AT.Models.Parameters.Helper.CreateParameter(AT.Models.Parameters.ValueTypes.Numeric, AT.Models.Parameters.Types.Volume, "12.5", "0/1", 2, AT.Models.Parameters.SiPrefixes.Kilo);
            var period = AT.Models.Parameters.Helper.CreateParameter(AT.Models.Parameters.ValueTypes.Period, AT.Models.Parameters.Types.OperatingTime, "01:00:00", "0/2", 3, null);
            var date = AT.Models.Parameters.Helper.CreateParameter(AT.Models.Parameters.ValueTypes.DateTime, AT.Models.Parameters.Types.DeviceDate, "2024-05-01 10:00:00", "0/3", 1, null);

            // Tariff and SI prefix pass through unchanged; a null prefix is accepted for the
            // period and date values.
            Assert.Equal(((byte?)2, (AT.Models.Parameters.SiPrefixes?)AT.Models.Parameters.SiPrefixes.Kilo), (numeric.Tariff, numeric.Prefix));
            Assert.Equal(new byte?[] { 3, 1 }, new[] { period.Tariff, date.Tariff });
        }

        // A context that runs what is sent to it when the creating thread takes it from the queue.
        class QueueContext : SynchronizationContext
        {
            /// <summary>
            /// Work items handed to Send; the thread that drains them through RunNext is the one
            /// that runs them.
            /// </summary>
            public readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();

            /// <summary>
            /// Blocks the caller until the queued action has run, so Send must come from a thread
            /// other than the one draining the queue. Post is not overridden and keeps the base
            /// behaviour of queuing to the thread pool.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state)
            {
                using (var done = new ManualResetEventSlim())
                {
                    Queue.Add(() => { d(state); done.Set(); });
                    done.Wait();
                }
            }
        }

        static T OnOwnContext<T>(Func<QueueContext, T> test)
        {
            // Installs the context for the test thread and restores the earlier one even when the
            // test throws, so later tests on this thread see their usual context.
            var previous = SynchronizationContext.Current;
            var context = new QueueContext();
            SynchronizationContext.SetSynchronizationContext(context);
            try { return test(context); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
        }

        static void RunNext(QueueContext context)
        {
            // Waits up to ten seconds for one sent action, fails if none came, and runs it on the
            // calling thread.
            Assert.True(context.Queue.TryTake(out var action, 10000));
            action();
        }

        [Fact]
        public void EmptyTerminalConnectEndsInDisconnectedOnTheCreatingThread()
        {
            OnOwnContext(context =>
            {
                var terminal = new EmptyTerminal();
                Thread raisedOn = null;
                var connected = false;
                terminal.Connected += (t, d) => connected = true;
                terminal.Disconnected += t => raisedOn = Thread.CurrentThread;
                terminal.Connect();
                // The disconnect that ends the failed connect arrives through Send, and running it
                // here proves that it is raised on the thread that created the terminal.
                RunNext(context);
                Assert.Same(Thread.CurrentThread, raisedOn);
                Assert.False(connected || terminal.IsConnected);
                Assert.Equal("EmptyTerminal cannot connect to database", terminal.Error.Message);
                // Disconnecting a terminal that never connected throws ApplicationException.
                Assert.Throws<ApplicationException>(() => terminal.Disconnect());
                return 0;
            });
        }
    }
}
